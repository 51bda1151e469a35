using System;
using UnityEngine;

namespace Drasarex.MB.UI
{
    /// <summary>
    /// Window header with the back button.
    /// </summary>
    public class TopPanel : MonoBehaviour
    {
        public void InitBackBtn(Action backBtnAction)
        {
        }
    }
}
