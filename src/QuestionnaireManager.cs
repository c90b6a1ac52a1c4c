/*
 * Builds the questionnaire screen from _datas once the parse manager fires loadDataEnd, then
 * gathers and sends the answers. LoadQuestions stores the screen and asks for the list.
 * BuildQuestions rebuilds every row and the lookups for buttons, choices and text fields. Select
 * and ShowSelection keep the choices and the button labels in step, and SubmitData reads the same
 * lookups, so it sees only the latest build.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads the server's questionnaire into the questionnaire screen, one row per question with a button per option
/// and a field per free-text entry, and submits the answers. A required question left open shows the screen's tip.
/// </summary>
public class QuestionnaireManager : SingletonMonoBehaviour<QuestionnaireManager>
{
	public List<QuestionnaireData> _datas = new List<QuestionnaireData>();

	private QuestionnaireUI screen;
	private readonly List<GameObject> rows = new List<GameObject>();
	private readonly Dictionary<Button, QuestionnaireData.Item> options = new Dictionary<Button, QuestionnaireData.Item>();
	/// <summary>
	/// Chosen option items of all questions together; cleared on each rebuild.
	/// </summary>
	private readonly HashSet<QuestionnaireData.Item> selected = new HashSet<QuestionnaireData.Item>();
	private readonly Dictionary<QuestionnaireData.Item, InputField> entries = new Dictionary<QuestionnaireData.Item, InputField>();

	public void LoadQuestions(QuestionnaireUI questionnaireUI)
	{
		screen = questionnaireUI;
		// Removing first keeps a single subscription, so calling LoadQuestions again does not
		// build twice per load.
		LLParseManagerOURS.Instance.loadDataEnd -= BuildQuestions;
		LLParseManagerOURS.Instance.loadDataEnd += BuildQuestions;
		LLParseManagerOURS.Instance.GetQuestionList();
	}

	private void BuildQuestions()
	{
		// Destroying a row also removes its option and text children, which are parented under it.
		foreach (GameObject row in rows)
		{
			Destroy(row);
		}
		rows.Clear();
		options.Clear();
		selected.Clear();
		entries.Clear();
		for (int i = 0; i < _datas.Count; i++)
		{
			QuestionnaireData data = _datas[i];
			GameObject row = new GameObject("Question" + (i + 1));
			row.transform.SetParent(screen.transform, false);
			row.AddComponent<Text>().text = data._title;
			rows.Add(row);
			for (int j = 0; j < data._Items.Count; j++)
			{
				QuestionnaireData.Item item = data._Items[j];
				// For example, the third item of question two, an option, is named Q2Option3.
				GameObject entry = new GameObject(string.Format("Q{0}{1}{2}", i + 1, item.selectType == QuestionnaireData.SelectEnum.Select ? "Option" : "Text", j + 1));
				entry.transform.SetParent(row.transform, false);
				if (item.selectType == QuestionnaireData.SelectEnum.Select)
				{
					Button button = entry.AddComponent<Button>();
					entry.AddComponent<Text>();
					options.Add(button, item);
					// data and item are declared inside the loop body, so each listener keeps its
					// own question and option.
					button.onClick.AddListener(() => Select(data, item));
				}
				else
				{
					entries.Add(item, entry.AddComponent<InputField>());
				}
			}
		}
		ShowSelection();
	}

	private void Select(QuestionnaireData data, QuestionnaireData.Item item)
	{
		if (selected.Contains(item))
		{
			selected.Remove(item);
		}
		else
		{
			if (data._answerType == QuestionnaireData.AnswerType.SingleSelect)
			{
				// Single select clears the question's other choices first: with A chosen, clicking
				// B leaves only B, and clicking B again leaves none.
				selected.ExceptWith(data._Items);
			}
			selected.Add(item);
		}
		ShowSelection();
	}

	private void ShowSelection()
	{
		foreach (KeyValuePair<Button, QuestionnaireData.Item> option in options)
		{
			option.Key.GetComponent<Text>().text = (selected.Contains(option.Value) ? "[x] " : "[ ] ") + option.Value.data;
		}
	}

	public void SubmitData(GameObject obj)
	{
		List<object> answers = new List<object>();
		foreach (QuestionnaireData data in _datas)
		{
			// Chosen options come first in item order, then non-empty text fields: Red and Blue
			// ticked plus the text ok gives Red,Blue,ok.
			List<string> answer = data._Items.Where(selected.Contains).Select(item => item.data).ToList();
			answer.AddRange(data._Items.Where(item => entries.ContainsKey(item) && !string.IsNullOrEmpty(entries[item].text)).Select(item => entries[item].text));
			// The first required question left empty stops the submit, and nothing is sent, not
			// even earlier answers.
			if (answer.Count == 0 && data._essential == "1")
			{
				screen.OpenTips();
				StartCoroutine(ReopenSending());
				return;
			}
			answers.Add(new Dictionary<string, object> { { "qid", data._qid }, { "answer", string.Join(",", answer.ToArray()) } });
		}
		LLParseManagerOURS.Instance.SendAnswerData(answers.ToArray());
	}

	/// <summary>
	/// As a refused answer from the server does, the open answer lets the player send again: on a later frame, after the
	/// screen has closed sending behind this try.
	/// </summary>
	private IEnumerator ReopenSending()
	{
		// Waits one frame, then calls FeedImproperString if it is set.
		yield return null;
		if (LLParseManagerOURS.FeedImproperString != null)
		{
			LLParseManagerOURS.FeedImproperString();
		}
	}
}
