/*
 * Assigns a new value through a ref parameter only when it differs from the current one, and
 * returns whether it changed, so callers can skip follow-up work when nothing changed.
 */
using UnityEngine;

namespace UiParticles
{
	internal static class SetPropertyUtility
	{
		public static bool SetColor(ref Color currentValue, Color newValue)
		{
			// Compares each channel with exact float equality.
			if (currentValue.r == newValue.r && currentValue.g == newValue.g && currentValue.b == newValue.b &&
				currentValue.a == newValue.a)
				return false;

			currentValue = newValue;
			return true;
		}

		public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
		{
			if (currentValue.Equals(newValue))
				return false;

			currentValue = newValue;
			return true;
		}

		public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
		{
			// Two nulls count as equal; a null current value with a non-null new one counts as a
			// change.
			if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
				return false;

			currentValue = newValue;
			return true;
		}
	}
}
