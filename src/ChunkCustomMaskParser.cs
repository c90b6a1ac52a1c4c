/*
 * Builds per-node chunk selection rules from a CSV resource that is requested when the parser is
 * constructed. Each column describes one node. Rows 0 to 2 hold the node index, the ordinary
 * weight and the custom weight. Later rows hold mask names, weights that attach to the nearest
 * mask name above them, and minus-marked names that add bits to the excluded mask. Each column
 * becomes a ChunkCustomMaskNodeInfo in NodesInfo, filled inside the load callback, after which the
 * resource is unloaded.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;

public class ChunkCustomMaskParser
{
    #region Constants

    private const string RESOURCES_FOLDER_NAME = "CSVData/ChunksData";
    private const string FLOW_FILE_NAME = "CustomMaskFlow";

    /// <summary>
    /// A cell containing this marker names an excluded mask; the enum name is read from after the
    /// marker's length.
    /// </summary>
    private const string EXCEPTED_MASK_MARKER = "-";
    /// <summary>
    /// Cells equal to this are skipped, the same as blank cells.
    /// </summary>
    private const string EMPTY_VALUE = "0";

    private const int NODE_INDEX_ROW = 0;
    private const int ORDINARY_FLOW_WEIGHT_ROW = 1;
    private const int CUSTOM_FLOW_WEIGHT_ROW = 2;
    /// <summary>
    /// Mask, weight and exclusion cells begin at this row, below the three header rows.
    /// </summary>
    private const int STARTING_ROW_INDEX = 3;

    #endregion

    #region Public Properties

    /// <summary>
    /// Keyed by the node index from row 0. When a node index repeats, the first column parsed for
    /// it is kept.
    /// </summary>
    public Dictionary<int, ChunkCustomMaskNodeInfo> NodesInfo { get; private set; }

    #endregion

    #region Constructor

    public ChunkCustomMaskParser()
    {
        NodesInfo = new Dictionary<int, ChunkCustomMaskNodeInfo>();

        LoadFlowFile();
    }

    #endregion

    #region Private Methods

    private void LoadFlowFile()
    {
        // ParseAndUnloadFlowFile receives the loaded object as the callback.
        SingletonMonoBehaviour<ResourceManager>.Instance.LoadResourceForPath(FLOW_FILE_NAME, ParseAndUnloadFlowFile, false, RESOURCES_FOLDER_NAME);
    }

    private void ParseAndUnloadFlowFile(UnityEngine.Object loadedFile)
    {
        if (loadedFile != null)
        {
            TextAsset csvFile = loadedFile as TextAsset;
            if (csvFile != null)
            {
                //split csv file
                string[,] splittedCsv = CSVReader.SplitCsvGrid(csvFile.text);
                // The grid needs an upper bound above 0 in both dimensions. Both loops below stop
                // before GetUpperBound, so the highest column index and the highest row index are
                // not visited.
                if (splittedCsv != null && splittedCsv.GetUpperBound(1) > 0 && splittedCsv.GetUpperBound(0) > 0)
                {
                    //start iterate by code rows
                    for (int columnIndex = 0; columnIndex < splittedCsv.GetUpperBound(1); columnIndex++)
                    {
                        // int.Parse and float.Parse throw on a header cell that is not a number.
                        // The exception leaves the callback before the unload call.
                        int nodeIndex = int.Parse(splittedCsv[NODE_INDEX_ROW, columnIndex]);
                        float ordinaryWeight = float.Parse(splittedCsv[ORDINARY_FLOW_WEIGHT_ROW, columnIndex], CultureInfo.InvariantCulture);
                        float customWeight = float.Parse(splittedCsv[CUSTOM_FLOW_WEIGHT_ROW, columnIndex], CultureInfo.InvariantCulture);

                        long exceptedMask = 0;
                        long currentMask = 0;
                        ChunkCustomMask currentMaskEnumValue = ChunkCustomMask.HasPortal;
                        List<ChunkCustomMaskWeightInfo> weightInfo = new List<ChunkCustomMaskWeightInfo>();

                        //start iterate by code columns
                        for (int rowIndex = STARTING_ROW_INDEX; rowIndex < splittedCsv.GetUpperBound(0); rowIndex++)
                        {
                            string currentRowValue = splittedCsv[rowIndex, columnIndex];
                            if (string.IsNullOrEmpty(currentRowValue) == false
                                && currentRowValue.Equals(EMPTY_VALUE) == false) //empty value
					        {
						        if (currentRowValue.Contains(EXCEPTED_MASK_MARKER)) //excepted mask
						        {
                                    // Enum.Parse throws if the text after the marker is not a
                                    // ChunkCustomMask name.
                                    ChunkCustomMask exceptedMaskEnumValue = (ChunkCustomMask)System.Enum.Parse(typeof(ChunkCustomMask), currentRowValue.Substring(EXCEPTED_MASK_MARKER.Length));
                                    // The & 63 keeps the shift count in 0 to 63, the range a long
                                    // shift uses.
                                    exceptedMask |= 1L << ((int)exceptedMaskEnumValue & 63);
						        } 
						        else //only mask and weight values
						        {
                                    float weightVal;
                                    // A cell that parses as a float is a weight; any other cell is
                                    // read as a mask name. Example: a name cell followed by "2.5"
                                    // adds one entry with that name's bit and weight 2.5. Another
                                    // number below it adds a second entry for the same mask.
                                    if (float.TryParse(currentRowValue, NumberStyles.Float, CultureInfo.InvariantCulture, out weightVal)) //weight
							        {
                                        // Weights that appear before any mask name in the column
                                        // are dropped, because currentMask is still 0.
                                        if (currentMask > 0)
                                        {
                                            weightInfo.Add(new ChunkCustomMaskWeightInfo(currentMaskEnumValue, currentMask, weightVal));
                                        }
							        }
							        else //mask
							        {
                                        currentMaskEnumValue = (ChunkCustomMask)System.Enum.Parse(typeof(ChunkCustomMask), currentRowValue);
                                        currentMask = 1L << (int)currentMaskEnumValue;
                                    }
						        }
					        }
                        }

                        // A repeated node index keeps the rules from its first column and ignores
                        // later ones.
                        if (NodesInfo.ContainsKey(nodeIndex) == false)
                        {
                            NodesInfo.Add(nodeIndex, new ChunkCustomMaskNodeInfo(ordinaryWeight, customWeight, exceptedMask, weightInfo));
                        }
                    }
                }
            }

            // The unload runs whenever an object was loaded, even if it was not a TextAsset or the
            // grid was too small.
            SingletonMonoBehaviour<ResourceManager>.Instance.UnloadResource(FLOW_FILE_NAME);
        }
    }

    #endregion
}
