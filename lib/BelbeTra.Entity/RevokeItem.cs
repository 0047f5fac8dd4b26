namespace BelbeTra.Entity
{
    /// <summary>
    /// A licence (preassign N) or pre-assignment (preassign Y) to revoke, by its serial: the item
    /// that virtual_softwareService declares, under the entity name.
    /// </summary>
    public class RevokeItem : BelbeTra.BLL.virtual_softwareService.RevokeItem
    {
    }
}
