/*
 * Delegate types for listeners taking nothing, an int or a string.
 */
namespace callback {

    public delegate void callbackVoid();
    public delegate void callbackInt(int value);
    public delegate void callbackStirng(string value);
}
