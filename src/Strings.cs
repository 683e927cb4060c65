namespace Strings
{
}
