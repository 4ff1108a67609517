namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A stored row with a database-generated integer key; 0 marks a row not yet saved.
    /// </summary>
    public interface IEntity
    {
        int Id { get; set; }
    }
}
