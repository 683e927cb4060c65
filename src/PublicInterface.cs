namespace PublicInterface
{
}
