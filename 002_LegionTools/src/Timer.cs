using System.Globalization;
using UnityEngine;

/// <summary>
/// Counts scaled frame time while it runs, at a speed factor of its own.
/// </summary>
public class Timer
{
	private float mTime;
	private bool mRunning;
	private float mScaleFactor = 1f;

	public void startTime()
	{
		mRunning = true;
	}

	public void stopTime()
	{
		mRunning = false;
	}

	public void resetTime()
	{
		mTime = 0f;
	}

	public void forceTime(float time)
	{
		mTime = time;
	}

	/// <summary>
	/// Seconds counted since the last reset.
	/// </summary>
	public float getTime()
	{
		return mTime;
	}

	public bool IsTimerRunning()
	{
		return mRunning;
	}

	/// <summary>
	/// The timer then counts factor seconds for each second of game time.
	/// </summary>
	public void ChangeScaleFactor(float factor)
	{
		mScaleFactor = factor;
	}

	/// <summary>
	/// Called once a frame by the owner.
	/// </summary>
	public void Update()
	{
		if (mRunning)
		{
			mTime += Time.deltaTime * mScaleFactor;
		}
	}

	// out: time;running;scale
	public string Serialize()
	{
		return string.Join(";", mTime.ToString("R", CultureInfo.InvariantCulture), mRunning ? "1" : "0", mScaleFactor.ToString("R", CultureInfo.InvariantCulture));
	}

	public void Deserialize(string s)
	{
		string[] parts = s.Split(';');
		mTime = float.Parse(parts[0], CultureInfo.InvariantCulture);
		mRunning = parts[1] == "1";
		mScaleFactor = float.Parse(parts[2], CultureInfo.InvariantCulture);
	}
}
