using System.Collections;
using UnityEngine;

namespace Drasarex.MB.UI
{
    /// <summary>
    /// Popup telling the player that there is not enough to pay for an item.
    /// </summary>
    public class UnavailablePanel : MonoBehaviour
    {
        [SerializeField] private GameObject rootHolder;
        [SerializeField] private float displayTime = 1.5f;

        private Coroutine displayCoroutine;

        /// <summary>
        /// Shows the message for displayTime seconds of real time; a new call starts the time again.
        /// </summary>
        public void DisplayMessage()
        {
            if (displayCoroutine != null)
            {
                StopCoroutine(displayCoroutine);
            }
            displayCoroutine = StartCoroutine(StartDisplayMessage());
        }

        private IEnumerator StartDisplayMessage()
        {
            rootHolder.SetActive(true);
            yield return new WaitForSecondsRealtime(displayTime);
            rootHolder.SetActive(false);
            displayCoroutine = null;
        }
    }
}
