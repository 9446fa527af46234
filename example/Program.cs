// Stand-in for the Allelor host, which is the maker's own and not here: it creates the
// components, sets each [AllelorInject] property to the instance of its type, and calls CmsService.
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Allelor.Core.Ioc;
using Allelor.Core.Services;
using Allelor.Bms.Services;
using Allelor.Cms.Services;

namespace Allelor.Example
{
    public static class Program
    {
        /// <summary>
        /// Read on every access. When ALLELOR_DB is unset, this falls back to a local server
        /// database named allelor.
        /// </summary>
        public static string connectionString =>
            Environment.GetEnvironmentVariable("ALLELOR_DB")
            ?? "Server=localhost;Database=allelor;User ID=allelor;Password=allelor";

        /// <summary>
        /// Each [AllelorInject] property gets the first component, in array order, that its type
        /// can hold. If no component fits, First throws.
        /// </summary>
        public static CmsService join(string connectionString)
        {
            var _components = new object[] { new DbService(connectionString), new BmsSystemService(), new BmsUploadService(), new CmsService() };
            foreach (var _c in _components)
            {
                foreach (var _p in _c.GetType().GetProperties().Where(p => p.IsDefined(typeof(AllelorInjectAttribute))))
                {
                    _p.SetValue(_c, _components.First(o => _p.PropertyType.IsInstanceOfType(o)));
                }
            }
            // Every component in the array is wired before the CmsService is returned.
            return _components.OfType<CmsService>().First();
        }

        public static void Main(string[] args)
        {
            var _cms = join(connectionString);
            // The first argument is the menu language, and "en" is used when no arguments are
            // given.
            Console.WriteLine(JsonSerializer.Serialize(_cms.getMenus(args.Length > 0 ? args[0] : "en")));
        }
    }
}
