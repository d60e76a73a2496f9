/*
 * Enumerations for stage emotion, drive control, camera view, damage and parking results.
 */
using UnityEngine;

namespace StageEnum
{
	public enum Emotion
	{
		None,
		Good,
		Bad,
	};

	public enum DriveType
	{
		None,
		Handle,
		Button,
	}

	public enum CamView
	{
		None,
		Parking,
		BusStop,
		Forward,
		Backward,
	}

	public enum DamageType
	{
		None = -1,
		Crash,
		Oops,
		/// <summary>
		/// Max equals the count of real damage kinds, two, since None is -1.
		/// </summary>
		Max,
	}

	public enum ParkingType
	{
		None = -1,
		Nice,
		Good,
		WellDone,
		/// <summary>
		/// Max likewise equals three, the count of parking grades.
		/// </summary>
		Max,
	}
}
