// CmsService imports this namespace and calls nothing in it.
namespace Allelor.Core.Utils
{
}
