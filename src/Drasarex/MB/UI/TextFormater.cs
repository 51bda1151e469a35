/*
 * Formats numbers with the N specifier and fixed ru-RU culture, accuracy giving the decimal
 * places.
 */
using System.Globalization;
using UnityEngine;

namespace Drasarex.MB.UI
{
    public class TextFormater
    {
        public static string NumberFormat(float value, int accuracy = 0)
        {
            var format = string.Format("N{0}", accuracy);
            return value.ToString(format, CultureInfo.GetCultureInfo("ru-RU"));
        }
    }
}
