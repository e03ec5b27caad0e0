/// <summary>
/// An attribute that accepts a type argument and stores nothing.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute {
	public MonoPInvokeCallbackAttribute(System.Type type) {
	}
}
