using System;

/// <summary>
/// Plays left: one point comes back every chargeInterval seconds while below max, counted from
/// chargedAt, so points also come back while the game is closed.
/// </summary>
public class Stamina {
	public const int max = 5;
	public const int chargeInterval = 30 * 60;

	public int value = max;
	/// <summary>
	/// When the point being charged started charging.
	/// </summary>
	public DateTime chargedAt = DateTime.Now;
	/// <summary>
	/// When the daily bonus was last given.
	/// </summary>
	public DateTime dailyChargedAt = DateTime.MinValue;

	public int Value {
		get {
			Charge();
			return value;
		}
		set {
			Charge();
			if (this.value >= max) {
				chargedAt = DateTime.Now;
			}
			this.value = Math.Clamp(value, 0, max);
		}
	}

	void Charge() {
		if (value >= max) {
			return;
		}
		int count = (int)((DateTime.Now - chargedAt).TotalSeconds / chargeInterval);
		if (count > 0) {
			value = Math.Min(max, value + count);
			chargedAt = chargedAt.AddSeconds((double)count * chargeInterval);
		}
	}

	/// <summary>
	/// Seconds until the next point comes back.
	/// </summary>
	public int WillChargeAfter() {
		Charge();
		return Math.Max(0, (int)Math.Ceiling(chargeInterval - (DateTime.Now - chargedAt).TotalSeconds));
	}

	/// <summary>
	/// Gives one point, once per calendar day; a full stamina keeps the day's bonus for later.
	/// </summary>
	public bool ChargeOnceDaily() {
		if (dailyChargedAt.Date == DateTime.Now.Date || Value >= max) {
			return false;
		}
		dailyChargedAt = DateTime.Now;
		Value++;
		return true;
	}
}
