/*
 * Holds one sheet of dodging-push tuning values as typed rows and looks them up by row name.
 * AddRowGeneric turns each list of strings into an AllDodgingPushDataRow, whose constructor parses
 * the values, and appends it to Rows. Lookups map a rowIds name to its ordinal and use that as the
 * index into Rows, so rows must be added in enum order. Rows read their values back as strings by
 * position or by column name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{
	[Serializable]
	public class AllDodgingPushDataRow : IGoogle2uRow
	{
		public float _SliderSpeed;
		public float _DeadZoneFallSpeed;
		public int _SafeZonePercent;
		public int _PlatformSpawnRate;
		/// <summary>
		/// __SliderSpeed and the other value strings are parsed with the invariant culture, so
		/// "1.5" reads as 1.5 whatever the device locale is. A value that fails to parse is logged,
		/// and its field keeps its default of 0.
		/// </summary>
		public AllDodgingPushDataRow( string __ID,  string __SliderSpeed,  string __DeadZoneFallSpeed,  string __SafeZonePercent,  string __PlatformSpawnRate )
		{
			float float_SliderSpeed;
			if( float.TryParse( __SliderSpeed, NumberStyles.Any, CultureInfo.InvariantCulture, out float_SliderSpeed ) )
				_SliderSpeed = float_SliderSpeed;
			else
				Debug.LogError( "Failed To Convert _SliderSpeed string: " + __SliderSpeed + " to float");

			float float_DeadZoneFallSpeed;
			if( float.TryParse( __DeadZoneFallSpeed, NumberStyles.Any, CultureInfo.InvariantCulture, out float_DeadZoneFallSpeed ) )
				_DeadZoneFallSpeed = float_DeadZoneFallSpeed;
			else
				Debug.LogError( "Failed To Convert _DeadZoneFallSpeed string: " + __DeadZoneFallSpeed + " to float");

			int int_SafeZonePercent;
			if( int.TryParse( __SafeZonePercent, NumberStyles.Any, CultureInfo.InvariantCulture, out int_SafeZonePercent ) )
				_SafeZonePercent = int_SafeZonePercent;
			else
				Debug.LogError( "Failed To Convert _SafeZonePercent string: " + __SafeZonePercent + " to int");

			int int_PlatformSpawnRate;
			if( int.TryParse( __PlatformSpawnRate, NumberStyles.Any, CultureInfo.InvariantCulture, out int_PlatformSpawnRate ) )
				_PlatformSpawnRate = int_PlatformSpawnRate;
			else
				Debug.LogError( "Failed To Convert _PlatformSpawnRate string: " + __PlatformSpawnRate + " to int");
		}

		///<summary>A quick check for how many fields exist in this row</summary>
		public int Length
		{
			get
			{
				// Counts only the four value fields; __ID is not among them.
				return 4;
			} // end of Length
		}

		///<summary>Access for the field values by index instead of field name</summary>
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex( i );
			} // end of this
		}

		///<summary>Access for the field values by index instead of field name</summary>
		public string GetStringDataByIndex( int index )
		{
			string toReturn = string.Empty;
			// Indexes 0 to 3 follow the constructor's parameter order after __ID. Any other index
			// returns an empty string. Values are formatted with the thread's current culture.
			switch( index )
			{
				case 0:
					toReturn = _SliderSpeed.ToString();
				break;
				case 1:
					toReturn = _DeadZoneFallSpeed.ToString();
				break;
				case 2:
					toReturn = _SafeZonePercent.ToString();
				break;
				case 3:
					toReturn = _PlatformSpawnRate.ToString();
				break;
			} // end of switch

			return toReturn;
		} // end of GetStringDataByIndex

		///<summary>For multi-language support</summary>
		public string GetStringData( string colID )
		{
			string toReturn = string.Empty;
			// The match is exact and case-sensitive, including the leading underscore. An unknown
			// column name returns an empty string.
			switch( colID )
			{
				case "_SliderSpeed":
					toReturn = _SliderSpeed.ToString();
				break;
				case "_DeadZoneFallSpeed":
					toReturn = _DeadZoneFallSpeed.ToString();
				break;
				case "_SafeZonePercent":
					toReturn = _SafeZonePercent.ToString();
				break;
				case "_PlatformSpawnRate":
					toReturn = _PlatformSpawnRate.ToString();
				break;
			} // end of switch

			return toReturn;
		} // end of GetStringData

		public override string ToString()
		{
			string toReturn = string.Empty;
			toReturn += "{_SliderSpeed : " + _SliderSpeed.ToString() + "} ";
			toReturn += "{_DeadZoneFallSpeed : " + _DeadZoneFallSpeed.ToString() + "} ";
			toReturn += "{_SafeZonePercent : " + _SafeZonePercent.ToString() + "} ";
			toReturn += "{_PlatformSpawnRate : " + _PlatformSpawnRate.ToString() + "} ";
			return toReturn;
		}
	} // end of AllDodgingPushDataRow


	public class AllDodgingPushData : Google2uComponentBase, IGoogle2uDB
	{
		public enum rowIds
		{
			settings
		};

		public override void AddRowGeneric(List<string> input)
		{
			// input[0] is the row ID and input[1] to input[4] are the values, so the list needs at
			// least five entries or indexing throws.
			Rows.Add( new AllDodgingPushDataRow( input[0], input[1], input[2], input[3], input[4] ) );
		}

		public override void Clear()
		{
			Rows.Clear();
		}

		public IGoogle2uRow GetGenRow( string in_RowString )
		{
			IGoogle2uRow toReturn = null;
			try
			{
				// Enum.Parse turns "settings" into 0, which selects Rows[0]. An unknown name
				// throws ArgumentException, which is logged here, and the method returns null. An
				// index past the end of Rows throws ArgumentOutOfRangeException, which is an
				// ArgumentException, so it is caught here too.
				toReturn = Rows[ (int)Enum.Parse( typeof( rowIds ), in_RowString ) ];
			}
			catch( ArgumentException )
			{
				Debug.LogError( in_RowString + " is not a member of the rowIds enumeration." );
			}
			return toReturn;
		}

		public IGoogle2uRow GetGenRow( rowIds in_RowID )
		{
			IGoogle2uRow toReturn = null;
			try
			{
				// The enum's ordinal is the list index, so rowIds.settings reads Rows[0].
				toReturn = Rows[ (int)in_RowID ];
			}
			catch( KeyNotFoundException e )
			{
				Debug.LogError( in_RowID + " not found: " + e.Message );
			}
			return toReturn;
		}

		public AllDodgingPushDataRow GetRow( rowIds in_RowID )
		{
			AllDodgingPushDataRow toReturn = null;
			try
			{
				toReturn = Rows[ (int)in_RowID ];
			}
			catch( KeyNotFoundException e )
			{
				Debug.LogError( in_RowID + " not found: " + e.Message );
			}

			return toReturn;
		} // end of GetRow

		public AllDodgingPushDataRow GetRow( string in_RowString )
		{
			AllDodgingPushDataRow toReturn = null;
			try
			{
				// The lookup works the same way as the string GetGenRow, but it returns the
				// concrete row type.
				toReturn = Rows[ (int)Enum.Parse( typeof( rowIds ), in_RowString ) ];
			}
			catch( ArgumentException )
			{
				Debug.LogError( in_RowString + " is not a member of the rowIds enumeration." );
			}
			return toReturn;
		} // end of GetRow

		/// <summary>
		/// Lists the row names in the same order as rowIds.
		/// </summary>
		public string[]								rowNames =		new string[]{"settings"};
		/// <summary>
		/// The position of each row in this list is the rowIds ordinal that looks it up.
		/// </summary>
		public List<AllDodgingPushDataRow>				Rows =		new List<AllDodgingPushDataRow>();
	} // end of AllDodgingPushData
} // end of namespace
