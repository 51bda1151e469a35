// Stand-in for the Google2u importer's base types: the sheet component base and the row/DB interfaces the sheet classes implement.
using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
    /// <summary>
    /// The host fills a sheet component by calling Clear, then AddRowGeneric once per CSV row.
    /// </summary>
    public abstract class Google2uComponentBase : MonoBehaviour
    {
        public abstract void AddRowGeneric(List<string> input);

        public abstract void Clear();
    }

    public interface IGoogle2uRow
    {
        string GetStringData(string colID);
    }

    public interface IGoogle2uDB
    {
        IGoogle2uRow GetGenRow(string in_RowString);
    }
}
