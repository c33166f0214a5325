// Stand-in for the SupersonicWisdom ad SDK, which can't be had here: three scripts import its
// namespace and none calls it, so it holds nothing they can use.
namespace SupersonicWisdomSDK
{
    internal static class Namespace { }
}
