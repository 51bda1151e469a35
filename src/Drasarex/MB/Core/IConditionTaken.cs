/*
 * Lets an implementing type expose its DailyQuestData through one read-only property.
 */
using UnityEngine;
using Drasarex.MB.Data;

namespace Drasarex.MB.Core
{
    public interface IConditionTaken
    {
        DailyQuestData QuestData { get; }
    }
}
