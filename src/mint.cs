/// <summary>
/// A whole number held as a ulong.
/// </summary>
public class mint {

    public ulong value;

    public mint(ulong value) {
        this.value = value;
    }

    public static mint operator ++(mint m) {
        return new mint(m.value + 1);
    }

    public static mint operator +(mint m, int amount) {
        return new mint(m.value + (ulong)amount);
    }
}
