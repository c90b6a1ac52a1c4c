/*
 * A mission-completed result condition that also requires the profile's current coins to lie in a
 * set range.
 */
using UnityEngine;
namespace ResultScenes
{
    public class CollectCoinsResultSceneCondition : SimpleMissionCompletedResultSceneCondition
    {
        [SerializeField]
        private int minAmountOfCoinsToCollect;
        [SerializeField]
        private int maxAmountOfCoinsToCollect;


        public override bool CanBeShown
        {
            get
            {
                return base.CanBeShown && this.IsTargetCoinsCollected;
            }
        }

        private bool IsTargetCoinsCollected
        {
            get
            {
                // The range is half-open: with min 100 and max 200, 100 coins qualify and 200 do
                // not; if max is not above min, it never qualifies.
                return (
                    Profile.Instance.CurrentCoins >= this.minAmountOfCoinsToCollect &&
                    Profile.Instance.CurrentCoins < this.maxAmountOfCoinsToCollect
                );
            }
        }
    }
}
