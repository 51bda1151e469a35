using UnityEngine;

namespace Drasarex.MB.UI
{
    /// <summary>
    /// Popup telling the player that there is not enough to pay for an item.
    /// </summary>
    public class UnavailablePanel : MonoBehaviour
    {
        public void DisplayMessage()
        {
        }
    }
}
