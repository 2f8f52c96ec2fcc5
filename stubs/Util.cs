// Stand-in for the maker's framework (namespace Ixlelin.Framework.Util), with only the members
// that src/ calls.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Text;
using System.Web;

using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
	public static class ZZGeneral
	{
		public static string Base64Encoder(string sText)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(sText ?? ""));
		}

		/// <summary>
		/// The current request's value, "" when absent or when there is no request.
		/// </summary>
		public static string XRequest(string sName)
		{
			HttpContext objContext = HttpContext.Current;
			if (objContext == null)
			{
				return "";
			}
			return objContext.Request[sName] ?? "";
		}

		public static string DbName()
		{
			KeyValueConfigurationElement objSetting = AppConfig.Read().AppSettings.Settings["DbName"];
			return objSetting == null ? "" : objSetting.Value;
		}
	}

	public static class Util
	{
		public static bool IsNullOrEmpty(string sText)
		{
			return string.IsNullOrEmpty(sText);
		}
	}

	public class XConvert
	{
		public string ZZLiveBlock = "";
		public StreamContext Trans;

		public string ToString(string sText)
		{
			return sText ?? "";
		}

		public string ToDateTimeString(DateTime dValue)
		{
			return dValue == DateTime.MinValue ? "" : dValue.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Cuts the text at Separator, Base64-decodes each part when DecodeBase64, then cuts each part
	/// at its first Separatorb into name and value.
	/// </summary>
	public class Spliter
	{
		private string _Text;
		private Dictionary<string, string> _Values = new Dictionary<string, string>();

		public char Separator = '|';
		public char Separatorb = '=';
		public bool DecodeBase64 = false;

		public Spliter(string sText)
		{
			_Text = sText ?? "";
		}

		public void Split()
		{
			_Values.Clear();
			foreach (string sPart in _Text.Split(Separator))
			{
				string sPair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(sPart)) : sPart;
				int i = sPair.IndexOf(Separatorb);
				if (i >= 0)
				{
					_Values[sPair.Substring(0, i)] = sPair.Substring(i + 1);
				}
			}
		}

		public string this[string sName]
		{
			get
			{
				string sValue;
				return _Values.TryGetValue(sName, out sValue) ? sValue : "";
			}
		}
	}
}
