/*
 * Animates the map road between level nodes by driving the Angle of each MapRoadSlicer in two
 * lists, main road parts and unlock parts, each kept under its own parent object. Start angles,
 * end angles and speed come from the map controller's RoadConfig, chosen per slicer by its type,
 * line or corner, and its direction. The public methods activate a root and then either play a
 * list or snap it to its start or end values. A full run locks the scene, plays a sound, raises
 * the completion and reward events, shakes the camera, waits the node-opening time, allows node
 * jumps and raises NodeOpenedEvent; an unlock-only run just unlocks the scene at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Angle pair for one road kind and direction: the value slicing starts from and the value it must
/// reach.
/// </summary>
[Serializable]
public struct RoadAngles
{
    public float startAngle;
    public float endAngle;

    public RoadAngles(float s, float e)
    {
        startAngle = s;
        endAngle = e;
    }
}

public class MapRoadController : MonoBehaviour
{
    private const string SLICER_NOT_SET_KEY = "slicer not set!";

    [SerializeField]
    List<MapRoadSlicer> roadParts;

    [SerializeField]
    List<MapRoadSlicer> unlockRoadParts;

    Transform unlockRoot;
    Transform roadRoot;



    /// <summary>
    /// Raised only at the end of a full road run, never by the unlock-only run.
    /// </summary>
    public Action RoadCompleteEvent;
    public Action NodeOpenedEvent;
    public Action RewardSpawnEvent;

    GUIMapLevelsControllerNew mapContoller;

    public GUIMapLevelsControllerNew MapContoller
    {
        get
        {
            if (mapContoller == null)
            {
                mapContoller = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance;
            }
            return mapContoller;
        }
    }

    /// <summary>
    /// First access takes the first road part's parent as the root and deactivates it, keeping the
    /// road hidden until a public method activates it; with no parts the root stays null and
    /// activation does nothing.
    /// </summary>
    Transform RoadRoot
    {
        get
        {
            if (roadRoot == null && roadParts.Count > 0)
            {
                roadRoot = roadParts[0].transform.parent;
                roadRoot.gameObject.SetActive(false);
            }
            return roadRoot;
        }
    }

    Transform UnlockRoot
    {
        get
        {
            if (unlockRoot == null && unlockRoadParts.Count > 0)
            {
                unlockRoot = unlockRoadParts[0].transform.parent;
                unlockRoot.gameObject.SetActive(false);
            }
            return unlockRoot;
        }
    }

    public void CompleteUnlockedRoad()
    {
        SetPartsRootActive(true, UnlockRoot);
        StartCoroutine(PlayRoad(unlockRoadParts, true));
    }

    public void EndUnlockParams()
    {
        SetPartsRootActive(true, UnlockRoot);
        SetEndParams(unlockRoadParts);
    }

    public void StartUnlockParams()
    {
        SetPartsRootActive(true, UnlockRoot);
        SetStartParams(unlockRoadParts);
    }

    /// <summary>
    /// With withoutUnlocked false, the unlock parts are queued ahead of the main parts and play in
    /// one run; with true only the main parts play.
    /// </summary>
    public void CompleteRoad(bool withoutUnlocked)
    {
        List<MapRoadSlicer> list = new List<MapRoadSlicer>();

        if (!withoutUnlocked)
        {
            list.AddRange(unlockRoadParts);
            SetPartsRootActive(true, UnlockRoot);
        }

        list.AddRange(roadParts);
        SetPartsRootActive(true, RoadRoot);
        StartCoroutine(PlayRoad(list, false));
    }

    public void EndParams()
    {
        SetPartsRootActive(true, RoadRoot);
        SetEndParams(roadParts);
    }

    public void StartParams()
    {
        SetPartsRootActive(true, RoadRoot);
        SetStartParams(roadParts);
    }

    

    /// <summary>
    /// Animates one slicer at a time, each to completion before the next starts. Example: a forward
    /// line at angle 3 with end angle 1 and SpeedCoof 2 loses about 0.033 per frame at 60 fps, so
    /// it takes about 60 frames, one second.
    /// </summary>
    private IEnumerator PlayRoad(List<MapRoadSlicer> parts, bool unlockedParts)
    {
        // The input lock stays on through the run; only the unlock-only branch below turns it off.
        UIManager.Instance.lockScene(true);

        if (!unlockedParts)
        {
            //Sound start//
            SoundsManager.Play("NodeWay");
        }


        

        foreach (MapRoadSlicer slicer in parts)
        {
            if (slicer == null)
            {
                SlicerNotSetError();
                continue;
            }


            if (slicer.IsForward)
            {
                if (slicer.Type == RoadType.line)
                {
                    // Forward lines and backward corners decrease toward their end angle and the
                    // other two increase; a part already past its end exits at once, and the last
                    // step can overshoot by up to one frame's movement.
                    while (slicer.Angle > MapContoller.RoadConfig.LineFW.endAngle)
                    {
                        slicer.Angle -= Time.deltaTime * MapContoller.RoadConfig.SpeedCoof;
                        yield return null;
                    }
                }
                

                if (slicer.Type == RoadType.corner)
                {
                    while (slicer.Angle < MapContoller.RoadConfig.CornerFW.endAngle)
                    {
                        slicer.Angle += Time.deltaTime * MapContoller.RoadConfig.SpeedCoof;
                        yield return null;
                    }
                }
            }
            else
            {
                if (slicer.Type == RoadType.line)
                {
                    while (slicer.Angle < MapContoller.RoadConfig.LineBW.endAngle)
                    {
                        slicer.Angle += Time.deltaTime * MapContoller.RoadConfig.SpeedCoof;
                        yield return null;
                    }
                }
                

                if (slicer.Type == RoadType.corner)
                {
                    while (slicer.Angle > MapContoller.RoadConfig.CornerBW.endAngle)
                    {
                        slicer.Angle -= Time.deltaTime * MapContoller.RoadConfig.SpeedCoof;
                        yield return null;
                    }
                }
            }
        }
        // Snaps every part to its exact end angle, removing any overshoot, and turns
        // CanUpdateSlice off.
        SetEndParams(parts);

        if (!unlockedParts)
        {
            if (RoadCompleteEvent != null)
            {
                RoadCompleteEvent();
            }

            if (RewardSpawnEvent != null)
            {
                RewardSpawnEvent();
            }
            SoundsManager.Play("UnlockNode");

            //Дергает камеру при открытии нового уровня
            SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapCameraControl.SmallShake();
            // Node jumps and NodeOpenedEvent wait for the node-opening time after the camera
            // shake.
            yield return new WaitForSeconds(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.NodeOpeningTime);

            SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CanJumpToAnotherNode = true;

            if (NodeOpenedEvent != null)
            {
                NodeOpenedEvent();
            }
        }
        else
        {
            UIManager.Instance.lockScene(false);
        }
        
    }

    /// <summary>
    /// A null root makes this do nothing; the optional action runs only after activation.
    /// </summary>
    private void SetPartsRootActive(bool active, Transform roadRoot, Action action = null)
    {
        if (roadRoot != null)
        {
            roadRoot.gameObject.SetActive(active);
            if (action != null)
            {
                action();
            }
        }
    }

    private void SetStartParams(List<MapRoadSlicer> parts)
    {
        // Turns CanUpdateSlice on for every part before setting start angles; a null entry logs an
        // error in each of the two loops.
        foreach (MapRoadSlicer slicer in parts)
        {
            if (slicer == null)
            {
                SlicerNotSetError();
            }
            else
            {
                slicer.CanUpdateSlice = true;
            }
        }

        foreach (MapRoadSlicer slicer in parts)
        {
            if (slicer == null)
            {
                SlicerNotSetError();
                continue;
            }

            if (slicer.Type == RoadType.line)
            {
                slicer.Angle = slicer.IsForward ? MapContoller.RoadConfig.LineFW.startAngle : MapContoller.RoadConfig.LineBW.startAngle;
            }
            if (slicer.Type == RoadType.corner)
            {
                slicer.Angle = slicer.IsForward ? MapContoller.RoadConfig.CornerFW.startAngle : MapContoller.RoadConfig.CornerBW.startAngle;
            }
        }
    }

    private void SetEndParams(List<MapRoadSlicer> parts)
    {
        // Mirror of SetStartParams: end angles are set first, then CanUpdateSlice is turned off.
        foreach (MapRoadSlicer slicer in parts)
        {
            if (slicer == null)
            {
                SlicerNotSetError();
                continue;
            }
            if (slicer.Type == RoadType.line)
            {
                slicer.Angle = slicer.IsForward ? MapContoller.RoadConfig.LineFW.endAngle : MapContoller.RoadConfig.LineBW.endAngle;
            }
            if (slicer.Type == RoadType.corner)
            {
                slicer.Angle = slicer.IsForward ? MapContoller.RoadConfig.CornerFW.endAngle : MapContoller.RoadConfig.CornerBW.endAngle;
            }
        }
        foreach (MapRoadSlicer slicer in parts)
        {
            if (slicer == null)
            {
                SlicerNotSetError();
            }
            else
            {
                slicer.CanUpdateSlice = false;
            }
        }
    }

    private void SlicerNotSetError()
    {
        // Includes this object's name so the list with the empty slot can be found.
        CustomDebug.LogError(SLICER_NOT_SET_KEY + " On object = " + name);
    }
}
