// The start: plays Unity's part for this program (work in progress).
public static class Program
{
    public static int Main(string[] args) => 0;
}
