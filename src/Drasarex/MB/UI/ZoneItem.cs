/*
 * One zone marker in the level progress display. It shows an icon for Bonus and Boss zones and a
 * completion overlay, and tints its images with a darkened "underlay" version of a level
 * background color. While enabled it follows LevelPanel.OnColorChanged. Init resets it to not
 * completed; MarkAsCompleted clears the overlay, recolors the icon and plays the scale tween.
 */
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class ZoneItem : MonoBehaviour
    {
        private ZoneTypeEnum zoneType;
        private int zoneIndex;

        [SerializeField] private Image zoneTypeImage;
        [SerializeField] private Image zoneTypeOutlineImage;
        [SerializeField] private Image notCompletedImage;
        [SerializeField] private TweenScale tweenScale;

        /// <summary>
        /// Completion has no separate flag; it is read from whether the overlay image is enabled.
        /// </summary>
        private bool IsCompleted => !notCompletedImage.enabled;

        public int ZoneIndex => zoneIndex;

        //Underlay color offset.
        //Calculates in order to underlay mat color has color of its zoneItem parent.
        private float UnderlayColorOffset => UIManager.Instance.UnderlayColorOffset;

        private void Start() {
            // Start tints from the current zone's color, while Init tints from the next zone's.
            UpdateMatUnderlayColor(DB.GameData.GetLevelData(GameManager.Instance.CurrentZoneIndex).StartBackColor);
        }

        private void OnEnable() {
            LevelPanel.OnColorChanged += UpdateMatUnderlayColor;
        }

        private void OnDisable() {
            LevelPanel.OnColorChanged -= UpdateMatUnderlayColor;
        }

        public void Init(int index, ZoneTypeEnum zoneType) {
            // The item is reset to not completed and the tween rewound, so it can be reused for
            // another zone.
            notCompletedImage.enabled = true;
            tweenScale.ResetToBeginning();

            this.zoneType = zoneType;
            zoneIndex = index;

            switch (zoneType) {
                case ZoneTypeEnum.Bonus:
                case ZoneTypeEnum.Boss:
                    zoneTypeImage.enabled = true;
                    zoneTypeImage.color = UIManager.Instance.GetZoneItemSprite(zoneType).uncompletedColor;
                    zoneTypeImage.sprite = UIManager.Instance.GetZoneItemSprite(zoneType).zoneTypeSprite;
                    break;
                default:
                    // Every other zone type hides the icon.
                    zoneTypeImage.enabled = false;
                    break;
            }

            UpdateMatUnderlayColor(DB.GameData.GetLevelData(GameManager.Instance.NextZoneIndex).StartBackColor);
        }

        public void MarkAsCompleted() {
            // Once the overlay is off, IsCompleted is true, so later color updates replace this
            // icon color with the underlay color.
            zoneTypeImage.color = GameManager.Instance.CurrentLevelData.StartBackColor;
            notCompletedImage.enabled = false;

            tweenScale.PlayForward();
        }

        private void UpdateMatUnderlayColor(Color color) {
            // Color to Color32 maps 0–1 channels to 0–255. With an offset of 30, red 200 becomes
            // 170 and red 20 becomes 0.
            Color32 underlayColor = color;
            // Each channel is lowered by the offset and cast to byte. If a channel is smaller than
            // the offset the result clamps at zero.
            underlayColor = new Color32((byte)Mathf.Max(0, underlayColor.r - UnderlayColorOffset), (byte)Mathf.Max(0, underlayColor.g - UnderlayColorOffset), (byte)Mathf.Max(0, underlayColor.b - UnderlayColorOffset), underlayColor.a);

            // Only completed items have their icon follow the underlay; uncompleted ones keep
            // uncompletedColor.
            if (IsCompleted) {
                zoneTypeImage.color = underlayColor;
            }

            zoneTypeOutlineImage.color = underlayColor;
            notCompletedImage.color = underlayColor;
        }
    }
}
