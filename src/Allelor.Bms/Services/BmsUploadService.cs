using Allelor.Core.Ioc;

namespace Allelor.Bms.Services
{
    /// <summary>
    /// 上传服务：CmsService 注入它，不调用其成员
    /// </summary>
    [AllelorComponent]
    public class BmsUploadService
    {
    }
}
