/*
 * Holds one node's rules for choosing a masked chunk: an excluded mask, a list of mask/weight
 * entries, and two weights that decide whether the custom flow is used at all. RandomizeWeight
 * rolls that decision into CanBeUsedByWeight. GetChunk removes excluded links from the caller's
 * list. It then groups the remaining links under every weight entry whose mask they share, picks a
 * group by weighted roll, and returns a random link from that group.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
/// <summary>
/// One weight entry: the enum value, the single-bit mask built from it, and the weight its group
/// gets in the roll.
/// </summary>
public struct ChunkCustomMaskWeightInfo
{
    public ChunkCustomMaskWeightInfo(ChunkCustomMask customMaskEnumValue, long customMaskParam, float weightParam)
    {
        CustomMaskEnumValue = customMaskEnumValue;
        CustomMask = customMaskParam;
        Weight = weightParam;
    }

    public ChunkCustomMask CustomMaskEnumValue { get; private set; }
    public long CustomMask { get; private set; }
    public float Weight { get; private set; }
}

public class ChunkCustomMaskNodeInfo
{
    /// <summary>
    /// A chunk link whose mask shares any bit with this one is dropped before weighting.
    /// </summary>
    private long exceptedMask;
    private List<ChunkCustomMaskWeightInfo> weightsInfo;

    private float ordinaryFlowWeight;
    private float customFlowWeight;

    #region Public Propeties

    public bool CanBeUsedByWeight { get; private set; }

    #endregion

    public ChunkCustomMaskNodeInfo(float ordinaryFlowWeightParam, float customFlowWeightParam, long exceptedMaskParam, List<ChunkCustomMaskWeightInfo> weightsInfoParam)
    {
        ordinaryFlowWeight = ordinaryFlowWeightParam;
        customFlowWeight = customFlowWeightParam;
        exceptedMask = exceptedMaskParam;
        weightsInfo = weightsInfoParam;
    }

    #region Public Methods

    /// <summary>
    /// Changes the list it is given, because excluded links are removed in place. Returns null when
    /// nothing is left or when no remaining link matches any weight entry.
    /// </summary>
    public ChunkResourceLink GetChunk(List<ChunkResourceLink> availableChunks)
    {
        ChunkResourceLink chunkLink = null;

        //remove chunks by excpeted mask
        foreach (var chunkLinkItem in availableChunks.ToArray())
        {
            if ((chunkLinkItem.CustomMask & exceptedMask) > 0)
            {
                // The loop walks a ToArray copy, so removing from the list does not break the
                // enumeration.
                availableChunks.Remove(chunkLinkItem);
            }
        }

        //get chunks with weight
        if (availableChunks.Count > 0)
        {
            // Keys compare by struct value. A link that matches several entries goes into each of
            // their groups, so it can be reached through any of them.
            Dictionary<ChunkCustomMaskWeightInfo, List<ChunkResourceLink>> weightsLinks = new Dictionary<ChunkCustomMaskWeightInfo, List<ChunkResourceLink>>();
            foreach (ChunkCustomMaskWeightInfo weightInfo in weightsInfo)
            {
                foreach (ChunkResourceLink link in availableChunks)
                {
                    if ((link.CustomMask & weightInfo.CustomMask) > 0)
                    {
                        if (weightsLinks.ContainsKey(weightInfo) == false)
                        {
                            weightsLinks.Add(weightInfo, new List<ChunkResourceLink>());
                        }

                        weightsLinks[weightInfo].Add(link);
                    }
                }
            }

            // Only entries that gathered at least one link join the roll. Example: weights 1 and 3
            // give a sum of 4; a roll of 2.5 passes the first entry (total 1) and stops at the
            // second (total 4).
            if (weightsLinks.Keys.Count > 0)
            {
                float weightSum = 0f;
                foreach (var weightInfo in weightsLinks.Keys)
                {
                    weightSum += weightInfo.Weight;
                }

                // Unity's float Range can return the sum itself. The running total reaches the sum
                // at the last key, so a roll at the top still picks that key.
                float generatedWeightValue = UnityEngine.Random.Range(0f, weightSum);
                float weightAccum = 0;
                foreach (var weightInfo in weightsLinks.Keys)
                {
                    weightAccum += weightInfo.Weight;
                    if (weightAccum >= generatedWeightValue)
                    {
                        chunkLink = weightsLinks[weightInfo].RandomObject();
                        break;
                    }
                }
            }
        }

        return chunkLink;
    }

    /// <summary>
    /// CanBeUsedByWeight comes out true with chance custom / (ordinary + custom); for example, 3
    /// and 1 give 1 in 4. When both weights are 0, the roll is 0 and 0 &lt; 0 is false.
    /// </summary>
    public void RandomizeWeight()
    {
        float sum = ordinaryFlowWeight + customFlowWeight;
        float randomVal = UnityEngine.Random.Range(0f, sum);

        CanBeUsedByWeight = randomVal < customFlowWeight;
    }

    #endregion

}
