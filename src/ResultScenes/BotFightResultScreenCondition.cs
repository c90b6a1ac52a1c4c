/*
 * A mission-completed result condition limited to one profile node, with a counter that lets a bot
 * sound play only once per numberOfAnimationsToPlayBotAudio calls.
 */
using UnityEngine;
namespace ResultScenes
{
    public class BotFightResultScreenCondition : SimpleMissionCompletedResultSceneCondition
    {
        [SerializeField] private int nodeId;
        [SerializeField] private int numberOfAnimationsToPlayBotAudio;
        private int currentNumberOfAnimations;


        public override bool CanBeShown
        {
            get
            {
                return base.CanBeShown && Profile.Instance.CurrentNode == this.nodeId;
            }
        }

        private void PlaySound(string soundKey)
        {
            if (!string.IsNullOrEmpty(soundKey))
            {
                // The counter starts at 0, so the first non-empty key plays at once; with a
                // setting of 3, sounds play on calls 1, 4, 7. Empty keys don't count.
                this.currentNumberOfAnimations--;

                if (this.currentNumberOfAnimations <= 0)
                {
                    this.currentNumberOfAnimations = this.numberOfAnimationsToPlayBotAudio;

                    SoundsManager.Play(soundKey);
                }
            }
        }
    }
}
