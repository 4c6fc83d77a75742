/*
 * Gold and cash, the two game currencies. A value type, so fields holding one never need creating.
 * Multiplying by a rate scales both and drops the fraction.
 */
public struct Resource {
	public int gold;
	public int cash;

	public Resource(int gold, int cash) {
		this.gold = gold;
		this.cash = cash;
	}

	public static Resource operator +(Resource a, Resource b) {
		return new Resource(a.gold + b.gold, a.cash + b.cash);
	}

	public static Resource operator -(Resource a, Resource b) {
		return new Resource(a.gold - b.gold, a.cash - b.cash);
	}

	public static Resource operator *(Resource a, double rate) {
		return new Resource((int)(a.gold * rate), (int)(a.cash * rate));
	}

	/// <summary>
	/// True when both currencies cover the other's.
	/// </summary>
	public static bool operator >=(Resource a, Resource b) {
		return a.gold >= b.gold && a.cash >= b.cash;
	}

	public static bool operator <=(Resource a, Resource b) {
		return a.gold <= b.gold && a.cash <= b.cash;
	}
}
