/*
 * Inspector-editable pairing of a resource type, an amount and its icon sprite.
 */
using Drasarex.MB.Core;
using UnityEngine;

namespace Drasarex.MB.Data
{
    [System.Serializable]
    public class ResourceItem
    {
        public ResourceType resourceType;
        public int value;
        public Sprite icon;
    }
}
