/*
 * Tracks elapsed time against a duration plus an optional delay and turns it into a 0–1 progress
 * that callers read after each Update. Progress is recomputed only in the constructor and in
 * Update. For example, time 0.8 with 0.4 elapsed gives 0.5.
 */
using UnityEngine;

public class AnimationTimer {
	private float _elapsed;
	private float _time;
	private float _progress;
	private float _delay;

	public AnimationTimer(float pTime, float pDelay = .0f) {
		_elapsed = .0f;
		_time = pTime;
		_delay = pDelay;
		CalculateProgress();
	}

	public void Reset () {
		_elapsed = .0f;
	}

	public void Update() {
		_elapsed += Time.deltaTime;
		CalculateProgress();
	}
	
	/// <summary>
	/// Stop and Reset do not recompute progress, so isComplete reflects them only after the next
	/// Update.
	/// </summary>
	public void Stop(bool setIsComplete = true) {
		if (setIsComplete)
			_elapsed += 9999999;
}
	private void CalculateProgress() {
		_progress = Mathf.Clamp(_elapsed / (_time + _delay), .0f, 1f);
	}
	
	public float time {
		get {
			// Clamped to the duration alone, so the delay is never included in this value.
			return Mathf.Clamp(_elapsed, .0f, totaltime);
		}
	}

	
	public float totaltime {
		get {
			return _time;
		}
	}
	
	public bool isComplete {
		get {
			return _progress >= 1f;
		}
	}
	
	public bool isStarted {
		get {
			return _progress > .0f;
		}
	}
	
	public float progress {
		get {
			return _progress;
		}
	}
}
