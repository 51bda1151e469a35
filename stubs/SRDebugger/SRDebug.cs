// Stand-in for SRDebugger: no panel (the host's `option` command reads SROptions.Current instead); prints the init.
using UnityEngine;

public static class SRDebug
{
    public static void Init()
    {
        Debug.Log("[SRDebugger] init");
    }
}

public delegate void SROptionsPropertyChanged(object sender, string propertyName);
