// Stand-in for the ERP host: the base of an add-on's publish step. Not the host's code.
using System.Collections.Generic;

namespace Customization
{
	/// <summary>The host runs UpdateDatabase when the add-on is published; WriteLog lines are kept in Log for the host to show.</summary>
	public abstract class CustomizationPlugin
	{
		public static List<string> Log { get; } = new List<string>();

		public virtual void UpdateDatabase() { }

		public void WriteLog(string message)
		{
			Log.Add(message);
		}
	}
}
