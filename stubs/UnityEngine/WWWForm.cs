// Stand-in for the Unity engine (3.x API): WWWForm, the fields of a POST request.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Form fields sent with a WWW request; a server stand-in reads them from Fields.
	/// </summary>
	public sealed class WWWForm
	{
		private Dictionary<string, string> mFields = new Dictionary<string, string>();

		public Dictionary<string, string> Fields
		{
			get { return mFields; }
		}

		public void AddField(string fieldName, string value)
		{
			mFields[fieldName] = value;
		}

		public void AddField(string fieldName, int i)
		{
			mFields[fieldName] = i.ToString();
		}
	}
}
