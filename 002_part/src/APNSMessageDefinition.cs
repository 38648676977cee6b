namespace APNSMessageDefinition
{
}
