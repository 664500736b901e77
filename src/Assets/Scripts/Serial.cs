// The licence check. These sources hold a placeholder instead of the product's key and algorithm,
// so Check refuses every serial.
public class Serial {
	public Serial (string key) {
	}

	public bool Check (string serial) {
		return false;
	}
}
