namespace TMessageDefinition
{
}
