/*
 * Nickname popup whose random button fills the input with a name drawn from a CSV asset. The asset
 * is parsed once, on first use, into a dictionary keyed by each row's first cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InputNickNamePopup : BaseUI
{
    [SerializeField] private Button randomButton;

    [SerializeField] private InputField nickNameInput;

    [SerializeField] private TextAsset nickNameTextAsset;

    private Dictionary<string, string[]> nickNameDictionary;

    private Dictionary<string, string[]> NickNameDictionary
    {
        get
        {
            if (nickNameDictionary == null)
            {
                nickNameDictionary = new Dictionary<string, string[]>();
                // The grid is indexed [column, row]. Rows run from 0 to one below
                // GetUpperBound(1), and value columns from 1 to one below GetUpperBound(0): with 4
                // columns, GetUpperBound(0) is 3, so columns 1 and 2 are read. Rows with an empty
                // first cell are skipped, and a repeated key makes Add throw.
                string[,] result = CSVReader.SplitCsvGrid(nickNameTextAsset.text);

                for (int i = 0; i < result.GetUpperBound(1); i++)
                {
                    if (string.IsNullOrEmpty(result[0,i]))
                    {
                        continue;
                    }

                    List<string> valueList = new List<string>();
                    for (int j = 1; j < result.GetUpperBound(0); j++)
                    {
                        if (string.IsNullOrEmpty(result[j,i]))
                        {
                            continue;
                        }
                        valueList.Add(result[j, i]);
                    }

                    nickNameDictionary.Add(result[0, i], valueList.ToArray());
                }
            }
            return nickNameDictionary;
        }
    }

	// Use this for initialization
	void Start () 
    {
        randomButton.onClick.AddListener(OnRandomName);
	}

    private void OnRandomName()
    {
        // Scales Random.value by Count, truncates the result and uses it as a string key, so keys
        // must be numbered from "0". For example, Count 50 and Random.value 0.37 give key "18".
        // Index 1 takes that row's second non-empty value.
        nickNameInput.text = NickNameDictionary[((int) (Random.value*NickNameDictionary.Count)).ToString()][1];
    }

    public override void UpdateUI()
    {
        
    }
}
