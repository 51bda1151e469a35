using System;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    /// <summary>
    /// Window header with the back button.
    /// </summary>
    public class TopPanel : MonoBehaviour
    {
        [SerializeField] private Button backBtn;

        /// <summary>
        /// WindowManager builds a new panel on every scene load, so each panel gets its action once.
        /// </summary>
        public void InitBackBtn(Action backBtnAction)
        {
            backBtn.onClick.AddListener(backBtnAction.Invoke);
        }
    }
}
