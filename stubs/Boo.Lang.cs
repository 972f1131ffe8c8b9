// A stand-in for Boo's runtime library: mFollowai names its namespace and uses nothing of it.
namespace Boo.Lang { }
