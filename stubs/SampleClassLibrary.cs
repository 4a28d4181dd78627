// Stand-in for SampleClassLibrary: CanMove imports the namespace and uses nothing of it, so it holds
// only this empty class to let the import compile.
namespace SampleClassLibrary
{
    public static class SampleClass { }
}
