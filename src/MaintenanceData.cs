namespace MaintenanceData
{
}
