/*
 * Decides whether a new-high-score result can show by watching score events during a run: each run
 * start records the previous top score and clears the flag, and a later top-score change sets it.
 */
using UnityEngine;
namespace ResultScenes
{
    public class NewHighScoreResultSceneCondition : ResultSceneShowCondition
    {
        private const int DEFAULT_HIGH_SCORE = 0;

        private bool canBeShown;
        private int prevHighScore;


        public override bool CanBeShown
        {
            get
            {
                return base.CanBeShown && this.canBeShown;
            }
        }


        private void OnEnable()
        {
            Profile.OnTopScoreChanged += this.Profile_OnTopScoreChanged;
            Actor.InitRunEvent += this.Actor_InitRunEvent;
        }

        private void OnDisable()
        {
            Actor.InitRunEvent -= this.Actor_InitRunEvent;
            Profile.OnTopScoreChanged -= this.Profile_OnTopScoreChanged;
        }

        private void Actor_InitRunEvent()
        {
            this.prevHighScore = Profile.Instance.TopScore;

            this.canBeShown = false;
        }

        private void Profile_OnTopScoreChanged()
        {
            // Only counts when a previous top score above 0 existed, so a first-ever score doesn't
            // qualify; e.g. previous 0 gives false, previous 50 gives true.
            this.canBeShown = this.prevHighScore > NewHighScoreResultSceneCondition.DEFAULT_HIGH_SCORE;
        }
    }
}
