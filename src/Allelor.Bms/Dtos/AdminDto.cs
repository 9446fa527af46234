namespace Allelor.Bms.Dtos
{
    /// <summary>
    /// 管理员
    /// </summary>
    public class AdminDto
    {
        /// <summary>
        /// Tests expect this id to be stored in create_administrator_id and
        /// modify_administrator_id.
        /// </summary>
        public int id { get; set; }
    }
}
