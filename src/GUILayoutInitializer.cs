/*
 * Shows the control through the base Show, then initializes the assigned layouter, if there is
 * one, once that call returns.
 */
using System;
using UnityEngine;

public class GUILayoutInitializer : GUIControl
{
  [SerializeField]
  private GUILayouter layouter;
  public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
  {
    base.Show(onFinished, immediately, delay, callInvokes);
    if( layouter != null)
    {
      layouter.Initialize();
    }
  }
}
