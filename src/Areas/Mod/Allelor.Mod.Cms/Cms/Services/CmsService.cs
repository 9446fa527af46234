/*
 * Serves CMS pages from a MySQL database and manages versioned page templates and components. Read
 * methods turn a language key into a column suffix through bmsSystemService. They select the
 * localized columns with that suffix and then add derived keys such as url, link, tags, child,
 * previousId and nextId to the returned row dictionaries. Reading an article goes through article,
 * which loads the row, its tags and its atlas rows, then calls allArticleId for the neighbouring
 * ids before it builds the links. Templates and components share one layout: a header row points
 * through a use_*_content_id column at one of several versioned content rows. Those rows are
 * created together by the create methods and added to or overwritten by the save methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Allelor.Core.Services;
using Allelor.Core.Utils;
using Allelor.Core.Ioc;
using Allelor.Core.Support.Tree;
using Allelor.Bms.Services;
using Allelor.Bms.Dtos;



namespace Allelor.Cms.Services
{
    /// <summary>
    /// The only instance state is the cached home part name, so every other method reads the
    /// database on every call.
    /// </summary>
    [AllelorComponent]
    public class CmsService
    {
        /// <summary>
        /// Every query and write in this class goes through this data access service.
        /// </summary>
        [AllelorInject]
        public DbService db { get; set; }
        /// <summary>
        /// Supplies the language suffix and the language definition cache that the localized
        /// queries and URL builders rely on.
        /// </summary>
        [AllelorInject]
        public BmsSystemService bmsSystemService { get; set; }
        [AllelorInject]
        public BmsUploadService upload { get; set; }

        /// <summary>
        /// Cache for the home part name. An empty string means it has not been loaded yet.
        /// </summary>
        private string defaultPartName = "";

        /// <summary>
        /// 首页部件名称
        /// </summary>
        /// <returns></returns>
        public string getDefaultPartName()
        {
            // The first non-empty result is kept for the life of this instance. Later edits to
            // is_home are not seen until a new instance is made.
            if (string.IsNullOrEmpty(defaultPartName))
            {
                var _p = db.query("SELECT name FROM allelor_cms_parts WHERE is_home='1'", null);
                if (_p != null && _p.Count > 0)
                {
                    // If several parts are flagged as home, only the first row returned is used.
                    defaultPartName = _p[0]["name"].ToString();
                }
                else
                {
                    // The fallback is returned without being stored in the cache, so every call
                    // repeats the query until a home part exists.
                    return "home";
                }
            }
            return defaultPartName;
        }
        #region CMS

        /// <summary>
        /// 获取列别数据 treeData
        /// </summary>
        /// <returns></returns>
        public List<TreeData> getMenus(string langKey, string id = null)
        {
            // The suffix is pasted straight into column names such as desc{suffix} and
            // seo_keywords{suffix}, so it has to match an existing column set.
            string _langSuffix = bmsSystemService.getLanguageSuffixBykey(langKey);

            // Rows are ordered by parent_id and then sort_no descending. This order feeds TreeData
            // when it builds the tree, so sibling order in the menu follows sort_no from high to
            // low.
            string _sql = @$"SELECT id,parent_id as parentId ,cms_part_type_id as cmsPartTypeId ,`name`,
                            `desc{_langSuffix}` as `desc`,seo_keywords{_langSuffix} as seoKeywords,seo_desc{_langSuffix} as seoDesc,cms_cover_template_id as cmsCoverTemplateId 
                            FROM `allelor_cms_parts`
                            order by parent_id,sort_no desc ";
            var _res = db.query(_sql);
            foreach (var _part in _res)
            {
                // Only parts that have a cover template get a navigable url. For example, part
                // "news" with langKey "en" gets "/en/news", and a part with no cover template gets
                // "".
                if (_part["cmsCoverTemplateId"] != null && _part["cmsCoverTemplateId"].ToString() != "")
                {
                    _part.Add("url", "/" + langKey + "/" + _part["name"]?.ToString());
                }
                else
                {
                    _part.Add("url", "");
                }
            }
            if (_res == null) return null;
            // When an id is given, only the children of that node are returned. If no row matches
            // the id, the loop falls through and the whole tree is returned instead.
            if (id != null)
            {
                foreach (var _n in _res)
                {
                    if (_n["id"].ToString() == id)
                    {
                        return (List<TreeData>)TreeData.createTreeNode(_res, _n)["children"];
                    }
                }

            }
            return TreeData.toTreeData(_res);
        }
        public List<TreeData> getMenus(string langKey)
        {
            return getMenus(langKey, null);
        }

        /// <summary>
        /// 获取部件使用的模板数据名字
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Dictionary<string, object> getPartTemplateDataByName(string name, string type)
        {
            // Any type other than "list" or "article", null included, selects the cover template
            // column.
            string _fieldName = "cms_cover_template_id";
            if (type == "list")
            {
                _fieldName = "cms_list_template_id";
            }
            else if (type == "article")
            {
                _fieldName = "cms_article_template_id";
            }
            var _sql = @$"SELECT 
                        a.id,b.`name` AS templateName,page_size as pageSize 
                        FROM allelor_cms_parts AS a 
                        LEFT JOIN allelor_cms_templates AS b ON a.{_fieldName}= b.id 
                        LEFT JOIN allelor_cms_template_contents AS c ON c.id = b.use_template_content_id 
                        WHERE a.name = @name";
            // A part name with no row makes the [0] index throw. The catch turns that, and any
            // query error, into a null result.
            try
            {
                return db.query(_sql, new { name })[0];
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// 根据部件id获取数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="langKey"></param>
        /// <returns></returns>
        public Dictionary<string, object> getPartDataById(string id, string langKey)
        {
            // Loads one part by id, then adds the template rows it uses and a url.
            // getPartDataByName builds the same shape by name.
            string _langSuffix = bmsSystemService.getLanguageSuffixBykey(langKey);

            string _sql = @$"select `name`,`desc{_langSuffix}` as `desc`,page_size as pageSize,  
                                cms_cover_template_id as cmsCoverTemplateId, 
                                cms_list_template_id as cmsListTemplateId, 
                                cms_article_template_id as cmsArticleTemplateId, 
                                seo_keywords{_langSuffix} as seoKeywords, 
                                seo_desc{_langSuffix} as seoDesc 
                                from allelor_cms_parts where id=@id ";
            var _res = db.query(_sql, new { id });
            if (_res == null || _res.Count == 0)
            {
                return null;
            }
            var _ret = _res[0];

            //封面，列表，文章
            string coverTemplateId = (_ret["cmsCoverTemplateId"] != null ? _ret["cmsCoverTemplateId"].ToString() : null);
            string listTemplateId = (_ret["cmsListTemplateId"] != null ? _ret["cmsListTemplateId"].ToString() : null);
            string articleTemplateId = (_ret["cmsArticleTemplateId"] != null ? _ret["cmsArticleTemplateId"].ToString() : null);
            var _templateIDs = new List<string>();
            // A template id of null or "0" means the slot has no template, so it is left out of
            // the IN list. For example, cover 3, list 0 and article 7 give "in (3,7)".
            if (coverTemplateId != null && coverTemplateId != "0") _templateIDs.Add(coverTemplateId);
            if (listTemplateId != null && listTemplateId != "0") _templateIDs.Add(listTemplateId);
            if (articleTemplateId != null && articleTemplateId != "0") _templateIDs.Add(articleTemplateId);

            if (_templateIDs.Count > 0)
            {
                string _sqlTemplates = @$"select a.id,a.cms_template_category_id,a.use_template_content_id,a.`name`,a.`desc`
                                        from allelor_cms_templates a
                                        where a.id in (" + string.Join(",", _templateIDs) + ")";

                var _resTemplates = db.query(_sqlTemplates);
                // When template ids were found but none of them exists in the templates table, the
                // whole part lookup returns null, not the part without templates.
                if (_resTemplates == null || _resTemplates.Count == 0)
                {
                    return null;
                }
                // The else-if chain gives each template row to at most one slot. If cover and list
                // both point at template 5, the IN query returns one row and only coverTemplate is
                // set.
                foreach (var t in _resTemplates)
                {
                    if (t["id"].ToString() == coverTemplateId)
                    {
                        _ret.Add("coverTemplate", t);
                    }
                    else if (t["id"].ToString() == listTemplateId)
                    {
                        _ret.Add("listTemplate", t);
                    }
                    else if (t["id"].ToString() == articleTemplateId)
                    {
                        _ret.Add("articleTemplate", t);
                    }
                }
            }

            // The url depends only on the cover template id being non-empty, so a cover id of "0"
            // still produces "/{langKey}/{name}".
            if (_ret["cmsCoverTemplateId"] != null && _ret["cmsCoverTemplateId"].ToString() != "")
            {
                _ret.Add("url", "/" + langKey + "/" + _ret["name"]?.ToString());
            }
            else
            {
                _ret.Add("url", "");
            }

            return _ret;
        }

        /// <summary>
        /// 根据部件名称获取数据
        /// </summary>
        /// <param name="name"></param>
        /// <param name="langKey"></param>
        /// <returns></returns>
        public Dictionary<string, object> getPartDataByName(string name, string langKey)
        {
            // Same steps as getPartDataById, but the part is looked up by its unique name, not by
            // its id.
            string _langSuffix = bmsSystemService.getLanguageSuffixBykey(langKey);

            string _sql = @$" select `name`,`desc{_langSuffix}` as `desc`,page_size as pageSize,
                                cms_cover_template_id as cmsCoverTemplateId,
                                cms_list_template_id as cmsListTemplateId,
                                cms_article_template_id as cmsArticleTemplateId,
                                seo_keywords{_langSuffix} as seoKeywords,
                                seo_desc{_langSuffix} as seoDesc
                            from allelor_cms_parts where name=@name";

            var _res = db.query(_sql, new { name });
            if (_res == null || _res.Count == 0)
            {
                return null;
            }
            var _ret = _res[0];

            //封面，列表，文章
            string coverTemplateId = (_ret["cmsCoverTemplateId"] != null ? _ret["cmsCoverTemplateId"].ToString() : null);
            string listTemplateId = (_ret["cmsListTemplateId"] != null ? _ret["cmsListTemplateId"].ToString() : null);
            string articleTemplateId = (_ret["cmsArticleTemplateId"] != null ? _ret["cmsArticleTemplateId"].ToString() : null);
            var _templateIDs = new List<string>();
            // Null and "0" ids are skipped, as in the id-based lookup. The remaining ids are
            // joined into the IN list below.
            if (coverTemplateId != null && coverTemplateId != "0") _templateIDs.Add(coverTemplateId);
            if (listTemplateId != null && listTemplateId != "0") _templateIDs.Add(listTemplateId);
            if (articleTemplateId != null && articleTemplateId != "0") _templateIDs.Add(articleTemplateId);

            if (_templateIDs.Count > 0)
            {
                string _sqlTemplates = @$"select a.id,a.cms_template_category_id,a.use_template_content_id,a.`name`,a.`desc`
                                        from allelor_cms_templates a
                                        where a.id in (" + string.Join(",", _templateIDs) + ")";

                var _resTemplates = db.query(_sqlTemplates);
                if (_resTemplates == null || _resTemplates.Count == 0)
                {
                    return null;
                }
                foreach (var t in _resTemplates)
                {
                    // Each template row is matched to its slot by string comparison of ids. A row
                    // is stored only under the first slot it matches.
                    if (t["id"].ToString() == coverTemplateId)
                    {
                        _ret.Add("coverTemplate", t);
                    }
                    else if (t["id"].ToString() == listTemplateId)
                    {
                        _ret.Add("listTemplate", t);
                    }
                    else if (t["id"].ToString() == articleTemplateId)
                    {
                        _ret.Add("articleTemplate", t);
                    }
                }
            }

            if (_ret["cmsCoverTemplateId"] != null && _ret["cmsCoverTemplateId"].ToString() != "")
            {
                _ret.Add("url", "/" + langKey + "/" + _ret["name"]?.ToString());
            }
            else
            {
                _ret.Add("url", "");
            }

            return _ret;
        }

        /// <summary>
        /// 按部件名称分页获取文章列表
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pageNo"></param>
        /// <param name="recCount"></param>
        /// <returns></returns>
        public Dictionary<string, object> getArticleListByPartName(string name, string pageNo, string recCount, string classId, string langKey, Boolean useDownloadPathMultiLanguage, bool isNew, bool isTop, bool isHotRecommend, bool isPartRecommend)
        {
            string _langSuffix = bmsSystemService.getLanguageSuffixBykey(langKey);

            // Articles of the named part joined to their class. The part id comes from a subquery
            // on name, so an unknown name yields no rows and a count of 0.
            string _sql = @$" SELECT a.id,a.cms_part_id as cmsPartId,a.cover,a.release_date as releaseDate,a.author,a.location,
                                a.sub_title{_langSuffix} as subTitle,
                                a.content{_langSuffix} as content,
                                a.title{_langSuffix} as title,
                                a.seo_keywords{_langSuffix} as seoKeywords,
                                a.seo_desc{_langSuffix} as seoDesc,
                                a.desc{_langSuffix} as `desc`,
                                a.download_path{(useDownloadPathMultiLanguage ? _langSuffix : "")} as downloadPath ,
                                b.class_name{_langSuffix} as className
                            FROM allelor_cms_articles a
                            JOIN allelor_cms_article_class b on a.class_id = b.id
                            WHERE a.cms_part_id=(select id from allelor_cms_parts where name=@name) ";
            // classId is bound as a parameter only when this clause is added. Otherwise the value
            // passed in the parameter object is simply unused by the SQL.
            if (classId != null)
            {
                _sql += " AND b.id =@classId";
            }
            if (isHotRecommend)
            {
                _sql += " AND a.is_hot_recommend=1 ";
            }
            if (isPartRecommend)
            {
                _sql += " AND a.is_part_recommend=1 ";
            }
            // Ordering keys are added in priority order. With isTop and isNew both true, the
            // result is "ORDER BY a.is_top DESC,a.is_new DESC,a.release_date DESC,a.id DESC". a.id
            // is the last key, so ties on date still have a fixed order.
            List<string> orderArr = new List<string>();
            if (isTop)
            {
                orderArr.Add("a.is_top DESC");
            }
            if (isNew)
            {
                orderArr.Add("a.is_new DESC");
            }
            orderArr.Add("a.release_date DESC");
            orderArr.Add("a.id DESC");

            if (orderArr.Count > 0)
            {
                _sql += " ORDER BY " + string.Join(",", orderArr);
            }
            int _count = 0;
            // pageNo and recCount must parse as short. Text that is not a number throws
            // FormatException, and values above 32767 throw OverflowException. _count receives the
            // total number of matching rows, not the page size.
            var _res = db.queryPageList(_sql, short.Parse(pageNo), short.Parse(recCount), ref _count, new {name,classId});


            var _articleIDs = new List<string>();
            foreach (var _article in _res)
            {
                _articleIDs.Add(_article["id"].ToString());
                // Builds the article link from the language, the part name and the id. For
                // example, "en", "news" and 12 give "/en/news/12".
                _article.Add("link", "/" + langKey + "/" + name + "/" + _article["id"].ToString());
            }

            if (_articleIDs.Count > 0)
            {
                // All tags for the page's articles are fetched in one query and then handed out to
                // articles in memory, which avoids one query per article.
                string _sqlTags = @$"select bct.tag{_langSuffix} as tag  ,bct.icon{_langSuffix} as icon ,bcat.cms_article_id from allelor_cms_tags bct 
                        LEFT JOIN allelor_cms_article_tags bcat on bct.id=bcat.cms_tags_id 
                        WHERE bcat.cms_article_id in ({string.Join(",", _articleIDs)})";

                var _resTags = db.query(_sqlTags);

                foreach (var _article in _res)
                {
                    var _tags = new List<object>();
                    foreach (var c in _resTags)
                    {
                        // cms_article_id is removed from a tag row once it is attached. The tag
                        // dictionaries sent to callers therefore carry only tag and icon.
                        if (c.ContainsKey("cms_article_id") && c["cms_article_id"] != null && _article["id"]?.ToString() == c["cms_article_id"].ToString())
                        {
                            c.Remove("cms_article_id");
                            _tags.Add(c);
                        }
                    }
                    _article.Add("tags", _tags);
                }
            }
            // The result holds the total match count and the current page rows, which is what a
            // pager needs to work out the page count.
            var _ret = new Dictionary<string, object>();
            _ret.Add("count", _count);
            _ret.Add("data", _res);
            return _ret;
        }

        /// <summary>
        /// Convenience overload that always reads the shared download_path column, not a
        /// per-language one.
        /// </summary>
        public Dictionary<string, object> getArticleListByPartName(string name, string pageNo, string recCount, string classId, string langKey, bool isNew, bool isTop, bool isHotRecommend, bool isPartRecommend)
        {
            return getArticleListByPartName(name, pageNo, recCount, classId, langKey, false, isNew, isTop, isHotRecommend, isPartRecommend);
        }

        /// <summary>
        /// 根据文章ID获取数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="langKey"></param>
        public Dictionary<string, object> getArticleById(string id, string langKey, Boolean useDownloadPathMultiLanguage)
        {
            // Delegates to article. Note that the argument order there is langKey first and the id
            // second.
            return article(langKey, id,useDownloadPathMultiLanguage);
        }
        public Dictionary<string, object> getArticleById(string id, string langKey)
        {
            return getArticleById(id, langKey, false);
        }

        /// <summary>
        /// 获取广告数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="langKey"></param>
        /// <returns></returns>
        public List<Dictionary<string, object>> getAdDataByKey(string key, string langKey)
        {
            // Each ad definition key can own many content rows, so one row is returned per content
            // entry, each with localized title, path and link.
            string _langSuffix = bmsSystemService.getLanguageSuffixBykey(langKey);

            string _sql = @$"SELECT a.`desc` define,a.`key`,b.`desc`,b.title{_langSuffix} title,b.path{_langSuffix}  path,b.link{_langSuffix} link 
                        FROM `allelor_cms_ad_defines` a
                        join allelor_cms_ad_contents b on b.ad_define_id=a.id
                        where a.key=@key";
            return db.query(_sql,new { key });
        }

        /// <summary>
        /// Finds other articles that share at least one tag with the given article.
        /// </summary>
        public List<Dictionary<string, object>> getRelatedArticle(string id, string langKey)
        {
            string _langSuffix = bmsSystemService.getLanguageSuffixBykey(langKey);

            // Grouping by article id turns the join into one row per related article. The max()
            // calls only pick that article's single title. The rows are ordered by how many tags
            // each one shares with the given article, most first.
            string _sql = @$"select max(a.id) as id,max(a.title{_langSuffix}) as title ,max(a.sub_title{_langSuffix}) as subTitle 
                                from allelor_cms_articles a 
                                JOIN allelor_cms_article_tags b on a.id=b.cms_article_id  
                                    where b.cms_tags_id in(
                                        select cms_tags_id from allelor_cms_article_tags  where cms_article_id=@id)
                                and a.id!=@id 
                                group by a.id 
                                ORDER BY count(cms_tags_id) desc";
            return db.query(_sql,new { id });
        }


        /// <summary>
        /// 获取文章分类数据
        /// </summary>
        /// <returns></returns>
        public List<TreeData> getArticleSort(string id, string langKey)
        {
            // Class rows are inner-joined with articles. Classes with no articles are absent, and
            // a class appears once per article it contains, each time under the class id.
            string _langSuffix = bmsSystemService.getLanguageSuffixBykey(langKey);

            string _sql = @$"select a.id,a.parent_id as parentId ,a.class_name{_langSuffix} as className  ,b.id as articlesId ,b.title{_langSuffix} as title
                        from allelor_cms_article_class a
                        join allelor_cms_articles b on a.id=b.class_id
                        order by parent_id desc";
            var _res = db.query(_sql);
            if (_res == null) return null;
            // As in getMenus, an id that matches no row falls through to the full tree.
            if (id != null)
            {
                foreach (var _n in _res)
                {
                    if (_n["id"].ToString() == id)
                    {
                        return (List<TreeData>)TreeData.createTreeNode(_res, _n)["children"];
                    }
                }

            }
            return TreeData.toTreeData(_res);
        }

        /// <summary>
        /// 获取文章所在cms部件的所有文章ID
        /// </summary>
        /// <param name="article"></param>
        /// <returns></returns>
        public Dictionary<string, object> allArticleId(Dictionary<string, object> article)
        {
            // The article dictionary must carry "id", which must parse as an int, and "cmsPartId".
            // Both are pasted into the SQL below.
            int _articleId = int.Parse(article["id"].ToString());
            // MySQL user variables @i and @j number the part's articles in sort_no descending
            // order, and the article's own row number is located. prevID is the id one position
            // earlier and nextID the id one position later. For example, with sort_no 30 (A), 20
            // (B) and 10 (C), B is row 2, so prevID is A and nextID is C. At either end the
            // subquery finds no row, so that side is NULL.
            string _sql = @$"select  (select id from 
                                                        ( select *, (@i:=@i+1) as rownum from allelor_cms_articles,(select @i:=0) as it 
                                                            where cms_part_id={article["cmsPartId"].ToString()}
                                                            order by sort_no DESC 
                                                            ) as t1 
                                        where rownum =(
                                                        ( select rownum from (
                                                                                select *, (@j:=@j+1) as rownum from allelor_cms_articles,(select @j:=0) as it 
                                                                                where cms_part_id={article["cmsPartId"].ToString()}
                                                                                order by sort_no DESC 
                                                                                ) as t1 
                                                            where id = '{_articleId}')-1)) as prevID ,
                                        (select id from 
                                                        ( select *, (@i:=@i+1) as rownum from allelor_cms_articles,(select @i:=0) as it 
                                                            where cms_part_id={article["cmsPartId"].ToString()}
                                                            order by sort_no DESC 
                                                            ) as t1 
                                        where rownum =(
                                                        ( select rownum from (
                                                                                select *, (@j:=@j+1) as rownum from allelor_cms_articles,(select @j:=0) as it 
                                                                                where cms_part_id={article["cmsPartId"].ToString()}
                                                                                order by sort_no DESC 
                                                                                ) as t1 
                                                            where id = '{_articleId}')+1)) as nextID";
            var _res = db.query(_sql);
            if (_res == null || _res.Count == 0)
            {
                return null;
            }
            var _ret = _res[0];

            // The passed dictionary is changed in place and also returned. Callers such as article
            // rely on the added previousId and nextId keys.
            article.Add("previousId", _ret["prevID"]);
            article.Add("nextId", _ret["nextID"]);
            return article;
        }


        /// <summary>
        /// 获取文章数据
        /// </summary>
        /// <param name="articleId"></param>
        /// <param name="langKey"></param>
        /// <returns></returns>
        public Dictionary<string, object> article(string langKey, string articleId, Boolean useDownloadPathMultiLanguage)
        {
            var _langSuffix = bmsSystemService.getLanguageSuffixBykey(langKey);
            // Atlas rows attached to the article, such as extra images, each with a localized
            // title and path.
            string _sql = @$"SELECT `id`,cms_article_id as cmsArticleAtlasid ,`key`,
                                    title{_langSuffix} as title,
                                    path{_langSuffix} as path
                            FROM allelor_cms_article_atlas
                            WHERE cms_article_id=@articleId";
            // A missing release_date falls back to created_at. The inner joins mean an article
            // whose class or part row is missing is not found at all.
            string _sqlContent = @$"SELECT a.id,a.cms_part_id as cmsPartId,a.cover, IFNULL(a.release_date,a.created_at) as releaseDate,a.author,
                        a.location,a.is_new as isNew,a.is_top as isTop,
                        a.is_hot_recommend as isHotRecommend,a.is_part_recommend as isPartRecommend, 
                                a.sub_title{_langSuffix} as subTitle,
                                a.content{_langSuffix} as content ,
                                a.title{_langSuffix} as title,
                                a.seo_keywords{_langSuffix} as seoKeywords,
                                a.seo_desc{_langSuffix} as seoDesc,
                                a.desc{_langSuffix} as `desc`,
                                a.download_path{(useDownloadPathMultiLanguage ? _langSuffix : "")} as downloadPath,
                                c.name
                        FROM allelor_cms_articles a
                        JOIN allelor_cms_article_class b on a.class_id=b.id
                        JOIN allelor_cms_parts c on a.cms_part_id=c.id
                        WHERE a.id=@articleId";

            var _articleAtlas = new List<object>();
            // One parameter object is shared by all three queries, because each of them binds only
            // @articleId.
            var vars = new { articleId };


            var _res = db.query(_sqlContent, vars);
            //标签
            string _sqlTags = @$"select bct.tag{_langSuffix} as tag  ,bct.icon{_langSuffix} as icon ,bcat.cms_article_id from allelor_cms_tags bct 
                        LEFT JOIN allelor_cms_article_tags bcat on bct.id=bcat.cms_tags_id 
                        WHERE bcat.cms_article_id=@articleId";

            // Tags are fetched for this single article and attached to its row with the same
            // matching used for article lists.
            var _resTags = db.query(_sqlTags,vars);
            foreach (var _article in _res)
            {
                var _tags = new List<object>();
                foreach (var c in _resTags)
                {
                    if (c.ContainsKey("cms_article_id") && c["cms_article_id"] != null && _article["id"]?.ToString() == c["cms_article_id"].ToString())
                    {
                        c.Remove("cms_article_id");
                        _tags.Add(c);
                    }
                }
                _article.Add("tags", _tags);
            }

            if (_res == null || _res.Count == 0)
            {
                return null;
            }
            // Only the first content row is used. Its atlas rows are stored under "child" in the
            // order the query returns them.
            var _mainArticle = _res[0];
            _res = db.query(_sql,vars);
            foreach (var _art in _res)
            {
                _articleAtlas.Add(_art);
            }
            _mainArticle.Add("child", _articleAtlas);

            // Must run before the link lines below, because they read the previousId and nextId
            // keys this call adds.
            allArticleId(_mainArticle);

            // Neighbour links reuse the part name from the content query. For example, langKey
            // "en", name "news" and previousId 11 give "/en/news/11", and a missing neighbour
            // gives null.
            _mainArticle.Add("previousIdLink", (_mainArticle["previousId"] != null ? "/" + langKey + "/" + _mainArticle["name"]?.ToString() + "/" + _mainArticle["previousId"].ToString() : null));
            _mainArticle.Add("nextIdLink", (_mainArticle["nextId"] != null ? "/" + langKey + "/" + _mainArticle["name"]?.ToString() + "/" + _mainArticle["nextId"].ToString() : null));

            return _mainArticle;
        }

        /// <summary>
        /// 获取多国语言url
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public List<Dictionary<string, string>> getLanguageUrls(string rule, string partName, string articleId, string pageNo, string langKey)
        {
            var _res = new List<Dictionary<string, string>>();
            string _rule = rule;

            // Placeholders are filled only for non-empty arguments. An empty partName, articleId
            // or pageNo leaves its placeholder text in the URL.
            if (!string.IsNullOrEmpty(partName))
            {
                _rule = _rule.Replace("{partName}", partName);
            }
            if (!string.IsNullOrEmpty(articleId))
            {
                _rule = _rule.Replace("{articleId}", articleId);
            }
            if (!string.IsNullOrEmpty(pageNo))
            {
                _rule = _rule.Replace("{pageNo}", pageNo);
            }

            //取得国家列表
            ConcurrentDictionary<string, object> langdef = bmsSystemService.getLanguageDefineCatch();
            // Builds one entry per defined language except the current one. For example, rule
            // "/{langKey}/{partName}" with partName "news", languages en and zh, and langKey "zh"
            // gives one entry, langKey "en" with url "/en/news".
            foreach (KeyValuePair<string, object> def in langdef)
            {
                if (def.Key == langKey) continue;
                var _url = new Dictionary<string, string>();
                _url.Add("langKey", def.Key);
                _url.Add("url", _rule.Replace("{langKey}", def.Key));
                _res.Add(_url);
            }

            return _res;
        }

        /// <summary>
        /// 根据当前的结构获取不同地域的url
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="partName"></param>
        /// <param name="articleId"></param>
        /// <param name="pageNo"></param>
        /// <param name="langKey"></param>
        /// <returns></returns>
        public string getUrl(string rule, string partName, string articleId, string pageNo, string langKey)
        {
            // Same substitution as getLanguageUrls, but for the single given language.
            // String.Replace replaces every occurrence of each placeholder.
            string _rule = rule;

            if (!string.IsNullOrEmpty(partName))
            {
                _rule = _rule.Replace("{partName}", partName);
            }
            if (!string.IsNullOrEmpty(articleId))
            {
                _rule = _rule.Replace("{articleId}", articleId);
            }
            if (!string.IsNullOrEmpty(pageNo))
            {
                _rule = _rule.Replace("{pageNo}", pageNo);
            }
            _rule = _rule.Replace("{langKey}", langKey);
            return _rule;
        }

        public string getPartUrl(string partName, string langKey)
        {
            return getUrl("/{langKey}/{partName}", partName, null, null, langKey);
        }

        public string getListUrl(string partName, string pageNo, string langKey)
        {
            // For example, partName "news", pageNo "2" and langKey "en" give "/en/news/list2". A
            // null pageNo leaves "{pageNo}" in the result.
            return getUrl("/{langKey}/{partName}/list{pageNo}", partName, null, pageNo, langKey);
        }


        public string getArticleUrl(string partName, string articleId, string langKey)
        {
            return getUrl("/{langKey}/{partName}/{articleId}", partName, articleId, null, langKey);
        }
        #endregion

        #region Template

        /// <summary>
        /// 创建模板
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> templateCreate(AdminDto admin, string name, string desc, string categoryID, string content)
        {
            // All four fields are required, and each missing one raises its own message, checked
            // in this order.
            if (string.IsNullOrEmpty(name))
            {
                throw new System.Exception("缺少模板名称");
            }
            if (string.IsNullOrEmpty(desc))
            {
                throw new System.Exception("缺少模板描述");
            }
            if (string.IsNullOrEmpty(categoryID))
            {
                throw new System.Exception("请选择一个分类");
            }
            if (string.IsNullOrEmpty(content))
            {
                throw new System.Exception("请编辑模板内容");
            }
            // Names must be unique across templates, because getTemplateContent looks templates up
            // by name.
            var _sqlName = "select * from allelor_cms_templates where `name`=@name";
            var _res = db.query(_sqlName, new { name });
            if (_res.Count != 0)
            {
                throw new System.Exception("模板名称重复");
            }

            // Timestamps are stored as DateTime.ToString text, so their format follows the current
            // culture of the process.
            string _now = System.DateTime.Now.ToLocalTime().ToString();
            var _dataArr = new Dictionary<string, object>();
            _dataArr.Add("cms_template_category_id", categoryID);
            _dataArr.Add("name", name);
            _dataArr.Add("desc", desc);
            _dataArr.Add("create_administrator_id", admin.id);
            _dataArr.Add("modify_administrator_id", admin.id);
            _dataArr.Add("updated_at", _now);
            _dataArr.Add("created_at", _now);

            // The header row is inserted first so that its new id can be used as the foreign key
            // of the first content row.
            long _id = db.insert("allelor_cms_templates", _dataArr);

            var _dataArrCont = new Dictionary<string, object>();
            _dataArrCont.Add("cms_template_id", _id);
            // Every new template starts at version 0.0.1. templateSave derives later version
            // numbers from this three-part form.
            _dataArrCont.Add("version", "0.0.1");
            _dataArrCont.Add("content", content);
            _dataArrCont.Add("create_administrator_id", admin.id);
            _dataArrCont.Add("modify_administrator_id", admin.id);
            _dataArrCont.Add("updated_at", _now);
            _dataArrCont.Add("created_at", _now);
            var _contentId = db.insert("allelor_cms_template_contents", _dataArrCont);

            // Points the header at its first content row. Until this update runs,
            // use_template_content_id is not yet set for the new template.
            var _e = db.execute("update allelor_cms_templates set use_template_content_id=" + _contentId + " where id=" + _id, null);
            if (_e == 0)
            {
                throw new System.Exception("保存失败");
            }
            var _ret = new Dictionary<string, object>();
            _ret.Add("id", _id);
            _ret.Add("version", "0.0.1");
            return _ret;
        }

        /// <summary>
        /// 保存模板
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> templateSave(AdminDto admin, string id, bool isCreate,
            string content, string desc, string categoryID)
        {
            // Updates the template's description and category if given, then either adds a new
            // version (isCreate) or overwrites the content of an existing one.
            if (string.IsNullOrEmpty(id))
            {
                throw new System.Exception("缺少模板id");
            }
            if (string.IsNullOrEmpty(content))
            {
                throw new System.Exception("请编辑模板内容");
            }

            var _sets = new List<string>();
            // Blank or whitespace-only desc and categoryID leave those columns unchanged.
            // Non-blank values are trimmed before they are bound.
            if (desc != null && desc.Trim() != "")
            {
                desc = desc.Trim();
                _sets.Add("`desc`=@desc");
            }
            if (categoryID != null && categoryID.Trim() != "")
            {
                categoryID = categoryID.Trim();
                _sets.Add("`cms_template_category_id`=@categoryID");
            }

            string _sql = "select * from allelor_cms_templates as a where a.id=@id";
            var _res = db.query(_sql,new { id });
            if (_res.Count == 0)
            {
                throw new System.Exception("模板不存在");
            }
            if (_sets.Count != 0)
            {
                // The header update runs before the content step, so these changes stay saved even
                // if the content step throws afterwards.
                if (db.execute("update allelor_cms_templates set " + string.Join(",", _sets) + " where id=@id",new { id, desc, categoryID }) == 0)
                {
                    throw new System.Exception("模板信息修改失败");
                }
            }
            var _template = _res[0];

            List<Dictionary<string, object>> _resContent;
            // When overwriting, the active content row is edited. A new version is always based on
            // the highest content id, that is, the most recent version row.
            if (!isCreate && _template["use_template_content_id"] != null)
            {
                _sql = "select * from allelor_cms_template_contents as a where a.id=@id";
                _resContent = db.query(_sql, new { id = _template["use_template_content_id"].ToString() });
            }
            else
            {
                _sql = "select * from allelor_cms_template_contents as a where a.cms_template_id=@id order by id desc LIMIT 1";
                _resContent = db.query(_sql, new { id });
            }

            // The template needs at least one content row. If there is none, the [0] index throws.
            var _resVersion = _resContent[0]["version"].ToString();
            var _newVersion = _resVersion;

            if (isCreate && !string.IsNullOrEmpty(_resVersion))
            {
                //版本号大于。。
                var _newV = (_newVersion.Replace(".", "")).Replace("^[0]+", "");
                // The version is read as one number without its dots, incremented, padded to three
                // digits and split with dots again. For example, "0.0.1" becomes 1, then 2, then
                // "002", then "0.0.2". "0.0.9" becomes 10, then "010", then "0.1.0". "0.9.9"
                // becomes 100, then "1.0.0".
                _newV = (Convert.ToInt32(_newV) + 1).ToString();
                while (_newV.Length < 3)
                {
                    _newV = "0" + _newV;
                }
                // Both Insert calls use the length before any dot is added. The first dot goes
                // before the last digit, and the second goes before the second-to-last digit,
                // counted on the undotted text.
                _newVersion = new System.Text.StringBuilder(_newV).Insert(_newV.Length - 1, ".")
                    .Insert(_newV.Length - 2, ".").ToString();
                string _now = System.DateTime.Now.ToLocalTime().ToString();
                // The new version row is inserted but use_template_content_id is left as it was.
                // templateInfo without a version keeps returning the previously active content
                // until the pointer is changed.
                _sql = @$"insert into allelor_cms_template_contents
                    (cms_template_id,`version`,content,create_administrator_id,modify_administrator_id,updated_at,created_at)
                        values (@id,@version,@content,@createAdminId,@modifyAdminId,@now,@now);";
                var vars = new {
                    id,
                    version = _newVersion,
                    content,
                    createAdminId= admin.id,
                    modifyAdminId= admin.id,
                    now= _now,
                };
                int _e = db.execute(_sql, vars);
                if (_e == 0)
                {
                    throw new System.Exception("添加模板内容失败");
                }
            }
            else
            {
                // Without isCreate, the chosen content row keeps its version number and only its
                // content text is replaced. The returned version is that existing number.
                var _contentId = _resContent[0]["id"].ToString();
                var _e = db.execute("update allelor_cms_template_contents set `content`=@content where `id`=@contentId", new {content, contentId=_contentId});
                if (_e == 0)
                {
                    throw new System.Exception("修改模板内容失败");
                }
            }
            var _ret = new Dictionary<string, object>();
            _ret.Add("id", id);
            _ret.Add("version", _newVersion);
            return _ret;
        }

        /// <summary>
        /// 获取模板信息
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> templateInfo(string id, string version)
        {
            // The inner joins require a category row and at least one content row. Without both,
            // the lookup fails with the exception below.
            string _sql = @"select a.id,a.name,a.desc,c.desc as category,b.id as contentID,b.version,b.content from allelor_cms_templates as a
                        join allelor_cms_template_contents as b on b.cms_template_id=a.id
                        join allelor_cms_template_categorys as c on c.id=a.cms_template_category_id
                        where a.id=@id";
            // A given version selects that version row. Otherwise the row that the header's
            // use_template_content_id points to is selected.
            if (!string.IsNullOrEmpty(version))
            {
                _sql = _sql + " and b.version=@version";
            }
            else
            {
                _sql += " and b.id=a.use_template_content_id";
            }
            // If several rows share the requested version, the one with the highest content id
            // wins.
            _sql += " order by b.id desc limit 1";

            var _res = db.query(_sql,new { id, version });
            if (_res == null || _res.Count == 0)
            {
                throw new System.Exception("获取模板信息失败");
            }
            return _res[0];
        }

        /// <summary>
        /// 获取模板内容
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string getTemplateContent(string name, string version)
        {
            // Looks the template up by name, not by id, with the same version rules as
            // templateInfo. Unlike templateInfo, it needs no category row.
            string _sql = @"select a.id,a.name,a.desc,b.id as contentID,b.version,b.content from allelor_cms_templates as a
                        join allelor_cms_template_contents as b on b.cms_template_id=a.id
                        where a.name=@name";
            if (!string.IsNullOrEmpty(version))
            {
                _sql = _sql + " and b.version=@version";
            }
            else
            {
                _sql += " and b.id=a.use_template_content_id";
            }
            _sql += " order by b.id desc limit 1";

            var _res = db.query(_sql,new { name, version });
            // A missing template or version yields an empty string, not an exception.
            return (_res != null && _res.Count != 0) ? _res[0]["content"].ToString() : "";
        }

        public string getTemplateContent(string name)
        {
            return getTemplateContent(name, null);
        }

        /// <summary>
        /// 删除模板信息
        /// </summary>
        public void templateDelete(string id)
        {
            // The template must exist before anything is deleted.
            string _sql = @"select * from allelor_cms_templates as a
            where a.id=@id";
            var _res = db.query(_sql,new { id });
            if (_res == null || _res.Count == 0)
            {
                throw new System.Exception("获取模板信息失败");
            }
            //清除记录部分
            _sql = @"delete from allelor_cms_template_contents 
                    where cms_template_id=@id";
            // Content rows are deleted before the header row that they refer to.
            int _e = db.execute(_sql,new { id });
            if (_e == 0)
            {
                new System.Exception("删除模板内容失败");
            }
            //清除表内的数据
            _sql = @"delete from allelor_cms_templates 
                    where id=@id";
            _e = db.execute(_sql,new { id });
            if (_e == 0)
            {
                new System.Exception("删除模板记录失败");
            }
        }
        #endregion

        #region Component

        /// <summary>
        /// 创建组件
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> componentCreate(AdminDto admin, string name, string desc, string categoryID, string content)
        {
            // Components follow the same create steps as templates, but use the component tables
            // and the use_component_content_id pointer.
            if (string.IsNullOrEmpty(name))
            {
                throw new System.Exception("缺少组件名称");
            }
            if (string.IsNullOrEmpty(desc))
            {
                throw new System.Exception("缺少组件描述");
            }
            if (string.IsNullOrEmpty(categoryID))
            {
                throw new System.Exception("请选择一个分类");
            }
            if (string.IsNullOrEmpty(content))
            {
                throw new System.Exception("请编辑组件内容");
            }
            // Component names must be unique because getComponentContent looks components up by
            // name.
            var _sqlName = "select * from allelor_cms_components where `name`=@name";
            var _res = db.query(_sqlName, new { name });
            if (_res.Count != 0)
            {
                throw new System.Exception("组件名称重复");
            }
            string _now = System.DateTime.Now.ToLocalTime().ToString();
            var _dataArr = new Dictionary<string, object>();
            _dataArr.Add("cms_component_category_id", categoryID);
            _dataArr.Add("name", name);
            _dataArr.Add("desc", desc);
            _dataArr.Add("create_administrator_id", admin.id);
            _dataArr.Add("modify_administrator_id", admin.id);
            _dataArr.Add("updated_at", _now);
            _dataArr.Add("created_at", _now);
            // The header row is inserted first so its id can serve as the foreign key of the first
            // content row, which starts at version 0.0.1.
            long _id = db.insert("allelor_cms_components", _dataArr);

            var _dataArrCont = new Dictionary<string, object>();
            _dataArrCont.Add("cms_component_id", _id);
            _dataArrCont.Add("version", "0.0.1");
            _dataArrCont.Add("content", content);
            _dataArrCont.Add("create_administrator_id", admin.id);
            _dataArrCont.Add("modify_administrator_id", admin.id);
            _dataArrCont.Add("updated_at", _now);
            _dataArrCont.Add("created_at", _now);
            var _contentId = db.insert("allelor_cms_component_contents", _dataArrCont);

            // Points the new component at its first content row.
            var _e = db.execute("update allelor_cms_components set use_component_content_id=" + _contentId + " where id=" + _id, null);
            if (_e == 0)
            {
                throw new System.Exception("保存失败");
            }
            var _ret = new Dictionary<string, object>();
            _ret.Add("id", _id);
            _ret.Add("version", "0.0.1");
            return _ret;
        }

        /// <summary>
        /// 保存组件
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isCreate"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public Dictionary<string, object> componentSave(AdminDto admin, string id, bool isCreate,
            string content, string desc, string categoryID)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new System.Exception("缺少组件id");
            }
            if (string.IsNullOrEmpty(content))
            {
                throw new System.Exception("请编辑组件内容");
            }

            // Only non-blank desc and categoryID values are trimmed and written. Blank ones keep
            // the stored values.
            var _sets = new List<string>();
            if (desc != null && desc.Trim() != "")
            {
                desc = desc.Trim();
                _sets.Add("`desc`=@desc");
            }
            if (categoryID != null && categoryID.Trim() != "")
            {
                categoryID = categoryID.Trim();
                _sets.Add("`cms_component_category_id`=@categoryID");
            }

            string _sql = @"select * from allelor_cms_components as a
                        where a.id=@id";
            var _res = db.query(_sql,new { id });
            if (_res.Count == 0)
            {
                throw new System.Exception("组件不存在");
            }
            if (_sets.Count != 0)
            {
                // This header update happens before the content step and is not undone if that
                // step fails.
                if (db.execute("update allelor_cms_components set "
                    + string.Join(",", _sets) + " where id=@id", new { id, desc, categoryID }) == 0)
                {
                    throw new System.Exception("组件信息修改失败");
                }
            }

            var _component = _res[0];
            List<Dictionary<string, object>> _resContent;
            // Overwriting targets the active content row, while a new version starts from the most
            // recent content row by id.
            if (!isCreate && _component["use_component_content_id"] != null)
            {
                _sql = @"select * from allelor_cms_component_contents as a
                        where a.id=@id";
                _resContent = db.query(_sql, new { id = _component["use_component_content_id"].ToString() });
            }
            else
            {
                _sql = @"select * from allelor_cms_component_contents as a
                        where a.cms_component_id=@id
                        order by id desc LIMIT 1";
                _resContent = db.query(_sql,new { id });
            }

            // At least one content row must exist for this component, or the [0] index throws.
            var _resVersion = _resContent[0]["version"].ToString();
            var _newVersion = _resVersion;

            if (isCreate && !string.IsNullOrEmpty(_resVersion))
            {
                //版本号大于。。
                var _newV = (_newVersion.Replace(".", "")).Replace("^[0]+", "");
                // Same version step as for templates: "0.1.9" gives 19, then 20, then "020", then
                // "0.2.0".
                _newV = (Convert.ToInt32(_newV) + 1).ToString();
                while (_newV.Length < 3)
                {
                    _newV = "0" + _newV;
                }
                _newVersion = new System.Text.StringBuilder(_newV).Insert(_newV.Length - 1, ".")
                    .Insert(_newV.Length - 2, ".").ToString();

                string _now = System.DateTime.Now.ToLocalTime().ToString();
                // The new version row is added without moving use_component_content_id. The active
                // version stays where it was.
                _sql = @$"insert into allelor_cms_component_contents
                        (cms_component_id,`version`,content,create_administrator_id,modify_administrator_id,updated_at,created_at)
                        values (@id,@newVersion,@content,@createAdminId,@modifyAdminId,@now,@now)";

                var vars = new {
                    id,
                    newVersion = _newVersion,
                    content,
                    createAdminId = admin.id,
                    modifyAdminId = admin.id,
                    now = _now,
                };
                int _e = db.execute(_sql, vars);
                if (_e == 0)
                {
                    throw new System.Exception("添加组件内容失败");
                }
            }
            else
            {
                // Overwriting keeps the version number of the chosen content row and returns it
                // unchanged.
                var _contentId = _resContent[0]["id"].ToString();
                var _e = db.execute("update allelor_cms_component_contents set `content`=@content where `id`=" + _contentId,new {content});
                if (_e == 0)
                {
                    throw new System.Exception("修改组件内容失败");
                }
            }
            var _ret = new Dictionary<string, object>();
            _ret.Add("id", id);
            _ret.Add("version", _newVersion);
            return _ret;
        }

        /// <summary>
        /// 获取组件信息
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> componentInfo(string id, string version)
        {
            // Requires a category row and at least one content row for the component. Otherwise
            // the lookup throws.
            string _sql = @"select a.id,a.name,a.desc,c.desc as category,b.id as contentID,b.version,b.content from allelor_cms_components as a
                        join allelor_cms_component_contents as b on b.cms_component_id=a.id
                        join allelor_cms_component_categorys as c on c.id=a.cms_component_category_id
                        where a.id =@id";
            // A non-empty version selects that version. Otherwise the active content row is used,
            // and the highest id wins among duplicate versions.
            if (version!=null && version != "")
            {
                _sql = _sql + " and b.version=@version";
            }
            else
            {
                _sql += " and b.id=a.use_component_content_id";
            }
            _sql += " order by b.id desc limit 1";

            var _res = db.query(_sql, new { id, version });
            if (_res == null || _res.Count == 0)
            {
                throw new System.Exception("获取组件信息失败");
            }
            return _res[0];

        }
        /// <summary>
        /// 获取组件信息
        /// </summary>
        /// <returns></returns>
        public string getComponentContent(string name, string version)
        {
            // Same lookup as getTemplateContent, applied to components.
            string _sql = @"select a.id,a.name,a.desc,b.id as contentID,b.version,b.content from allelor_cms_components as a
                        join allelor_cms_component_contents as b on b.cms_component_id=a.id
                        where a.name=@name";
            if (!string.IsNullOrEmpty(version))
            {
                _sql = _sql + " and b.version=@version";
            }
            else
            {
                _sql += " and b.id=a.use_component_content_id";
            }
            _sql += " order by b.id desc limit 1";
            var _res = db.query(_sql, new { name, version });
            // Returns null when nothing matches, whereas getTemplateContent returns an empty
            // string in that case.
            return (_res != null && _res.Count != 0) ? _res[0]["content"].ToString() : null;
        }
        /// <summary>
        /// 获取组件信息
        /// </summary>
        /// <returns></returns>
        public string getComponentContent(string name)
        {
            return getComponentContent(name, null);
        }
        /// <summary>
        /// 删除组件
        /// </summary>
        /// <returns></returns>
        public void componentDelete(string id)
        {
            string _sql = @"select * from allelor_cms_components as a where a.id=@id";
            var _res = db.query(_sql, new { id });
            if (_res == null || _res.Count == 0)
            {
                new System.Exception("获取组件信息失败");
            }
            //清除记录部分
            _sql = @"delete from allelor_cms_component_contents
                    where cms_component_id=@id";
            // Content rows are deleted before the component header row.
            int _e = db.execute(_sql, new { id });
            if (_e == 0)
            {
                new System.Exception("删除组件内容失败");
            }
            //清除表内的数据
            _sql = @"delete from allelor_cms_components
                    where id=@id";
            _e = db.execute(_sql, new { id });
            if (_e == 0)
            {
                new System.Exception("删除组件记录失败");
            }
        }
        #endregion
    }
}
