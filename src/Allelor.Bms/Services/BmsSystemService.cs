/*
 * Maps a language key to its column suffix, reading all rows of allelor_bms_languages through the
 * injected DbService on first use and keeping them, keyed by their key column, for the life of the
 * instance.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using Allelor.Core.Ioc;
using Allelor.Core.Services;

namespace Allelor.Bms.Services
{
    /// <summary>
    /// 系统服务：语言定义
    /// </summary>
    [AllelorComponent]
    public class BmsSystemService
    {
        [AllelorInject]
        public DbService db { get; set; }

        private ConcurrentDictionary<string, object> languageDefine;

        /// <summary>
        /// 数据库定义的语言，key 对应其定义，读取一次后保留
        /// </summary>
        public ConcurrentDictionary<string, object> getLanguageDefineCatch()
        {
            if (languageDefine == null)
            {
                var _defs = new ConcurrentDictionary<string, object>();
                // Nothing clears the map, so languages added to the table later are seen only by a
                // new instance.
                foreach (var _l in db.query("SELECT `key`,`name`,suffix FROM allelor_bms_languages"))
                {
                    _defs[_l["key"].ToString()] = _l;
                }
                languageDefine = _defs;
            }
            return languageDefine;
        }

        /// <summary>
        /// 语言的列后缀：默认语言为 ""，未定义的语言取默认语言的列
        /// </summary>
        public string getLanguageSuffixBykey(string langKey)
        {
            object _def;
            if (langKey != null && getLanguageDefineCatch().TryGetValue(langKey, out _def))
            {
                // Each stored value is a row from DbService.query, which builds every row as a
                // Dictionary, so this cast holds.
                return ((Dictionary<string, object>)_def)["suffix"].ToString();
            }
            return "";
        }
    }
}
