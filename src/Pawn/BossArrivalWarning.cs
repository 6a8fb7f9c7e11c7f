/*
 * Shows a warning for a fixed number of seconds each time a boss arrival is announced. It starts
 * hidden, but subscribing in Awake lets it hear the event while inactive.
 */
using System.Collections;
using Pawn;
using UnityEngine;

namespace Pawn
{
    public class BossArrivalWarning : MonoBehaviour
    {
        
        [SerializeField]
        private float duration = 3f;


        private void Awake()
        {
            gameObject.SetActive(false);
            BossMessageBus.BossArrival += BossArrival;
        }

        private void OnDestroy()
        {
            BossMessageBus.BossArrival -= BossArrival;
        }

        private void BossArrival(Pawn boss)
        {
            gameObject.SetActive(true);
            // The coroutine can start only after activation; a second arrival within the duration
            // starts another, and the first to finish hides the object.
            StartCoroutine(Co());

            IEnumerator Co()
            {
                yield return new WaitForSeconds(duration);
                gameObject.SetActive(false);
            }
        }
        
        
    }

}
