/// <summary>
/// A saved butterfly: its id and its y.
/// </summary>
public struct struct_string_float {

    public string str;
    public float f;

    public struct_string_float(string str, float f) {
        this.str = str;
        this.f = f;
    }
}
