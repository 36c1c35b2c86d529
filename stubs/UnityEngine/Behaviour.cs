// Stand-in for the Unity engine (3.x API): Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
	/// <summary>
	/// A component with an `enabled` switch.
	/// </summary>
	public class Behaviour : Component
	{
		private bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value)
				{
					return;
				}
				mEnabled = value;
				EnabledChanged();
			}
		}

		/// <summary>
		/// Sets the switch without any message, for copies made by Instantiate.
		/// </summary>
		internal void SetEnabledRaw(bool value)
		{
			mEnabled = value;
		}

		internal virtual void EnabledChanged()
		{
		}
	}
}
