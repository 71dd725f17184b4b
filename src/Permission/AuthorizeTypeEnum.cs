namespace PriroLin.BaseApplication.Permission
{
    /// <summary>
    /// The kind of object a grant is made to; its value is stored as the grant's Category.
    /// </summary>
    public enum AuthorizeTypeEnum
    {
        Role = 1,
        User = 2
    }
}
