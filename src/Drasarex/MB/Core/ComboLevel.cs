/*
 * Inspector-set settings for one combo tier: its lower fill boundary, its combo type and three
 * text styles.
 */
using UnityEngine;

namespace Drasarex.MB.Core
{
    [System.Serializable]
    public class ComboLevel {
        public float minBoundary;
        public ComboTypeEnum ComboType;
        public ComboLevelStyle comboTextStyle;
        public ComboLevelStyle platformCountStyle;
        public ComboLevelStyle multiplierStyle;
    }
}
