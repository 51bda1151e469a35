/*
 * Caches WaitForSeconds objects for reuse across coroutines: five fixed intervals plus a
 * dictionary that GetWaitForSecond fills on demand.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaitFor
{
    public static Dictionary<float, YieldInstruction> Yields = new Dictionary<float, YieldInstruction>();

    public static WaitForSeconds WaitFor_0_1 = new WaitForSeconds(0.1f);
    public static WaitForSeconds WaitFor_0_02 = new WaitForSeconds(0.02f);
    public static WaitForSeconds WaitFor_0_05 = new WaitForSeconds(0.05f);
    public static WaitForSeconds WaitFor_0_07 = new WaitForSeconds(0.07f);
    public static WaitForSeconds WaitFor_1_0 = new WaitForSeconds(1.0f);

    /// <summary>
    /// Keys are exact floats, so 0.1f and a computed 0.1000001f make separate entries, and entries
    /// are never removed.
    /// </summary>
    public static YieldInstruction GetWaitForSecond(float value) {
        if (!Yields.ContainsKey(value)) {
            Yields.Add(value, new WaitForSeconds(value));
        }

        return Yields[value];
    }
}
