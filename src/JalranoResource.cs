/*
 * The four Jalrano event currencies, a value type like Resource.
 */
public struct JalranoResource {
	public int snow;
	public int tree;
	public int gingerbread;
	public int hat;

	public JalranoResource(int snow, int tree, int gingerbread, int hat) {
		this.snow = snow;
		this.tree = tree;
		this.gingerbread = gingerbread;
		this.hat = hat;
	}

	public static JalranoResource operator +(JalranoResource a, JalranoResource b) {
		return new JalranoResource(a.snow + b.snow, a.tree + b.tree, a.gingerbread + b.gingerbread, a.hat + b.hat);
	}

	public static JalranoResource operator -(JalranoResource a, JalranoResource b) {
		return new JalranoResource(a.snow - b.snow, a.tree - b.tree, a.gingerbread - b.gingerbread, a.hat - b.hat);
	}

	/// <summary>
	/// True when every one of the four covers the other's.
	/// </summary>
	public static bool operator >=(JalranoResource a, JalranoResource b) {
		return a.snow >= b.snow && a.tree >= b.tree && a.gingerbread >= b.gingerbread && a.hat >= b.hat;
	}

	public static bool operator <=(JalranoResource a, JalranoResource b) {
		return a.snow <= b.snow && a.tree <= b.tree && a.gingerbread <= b.gingerbread && a.hat <= b.hat;
	}
}
