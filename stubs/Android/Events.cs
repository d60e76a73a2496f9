// Plain stand-in for Stan's Assets Android Native's SA.Android.GMS.Events namespace: src only imports it.
namespace SA.Android.GMS.Events
{
}
