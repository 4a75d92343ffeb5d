/*
 * Plain record of update details held as strings, with no change notifications; every field starts
 * empty rather than null.
 */
namespace MelneTra.Model
{
    public class UpdateData
    {
        public string a_idx { get; set; } = string.Empty;
        public string a_cate { get; set; } = string.Empty;
        public string di_app_ver { get; set; } = string.Empty;      
        public string di_update_contents { get; set; } = string.Empty;
        public string a_regdate { get; set; } = string.Empty;
    }
}
