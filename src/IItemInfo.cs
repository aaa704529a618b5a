/// <summary>
/// An item with details of its own (charge, dampness, state) shown under its name in the inventory.
/// </summary>
public interface IItemInfo
{
    string GetInfo();
    void SetInfo(string info);
}
