/*
 * Exercises the article, tag, atlas, advertisement and related-article queries of CmsService
 * against a fresh seeded database per test. List calls return a dictionary whose count entry is
 * the total and whose data entry holds the page rows.
 */
using System.Collections.Generic;
using System.Linq;
using Allelor.Core.Support.Tree;
using Xunit;

namespace Allelor.Tests
{
    public class ArticleTests
    {
        // News, sorted by sort_no desc: 2, 1, 3; by release date desc: 2, 3, 1. Tag 1 on 1, 2, 3; tag 2 on 1, 2; tag 3 on 1.
        private const string seed = @"
            INSERT INTO allelor_cms_parts (id,`name`,cms_cover_template_id) VALUES (1,'news',1),(2,'about',1);
            INSERT INTO allelor_cms_article_class (id,parent_id,class_name,class_name_en) VALUES (1,0,'新闻类','News class'),(2,1,'公告类','Notice class');
            INSERT INTO allelor_cms_articles (id,cms_part_id,class_id,title,title_en,release_date,sort_no,is_new,is_top,is_hot_recommend,is_part_recommend,download_path,download_path_en)
                VALUES (1,1,1,'一','One','2026-01-01',2,1,0,1,0,'d1','D1'),
                       (2,1,1,'二','Two','2026-03-01',3,0,0,0,1,'d2','D2'),
                       (3,1,2,'三','Three','2026-02-01',1,0,1,1,0,'d3','D3'),
                       (4,2,1,'四','Four','2026-04-01',9,0,0,0,0,'d4','D4');
            INSERT INTO allelor_cms_tags (id,tag,tag_en) VALUES (1,'红','red'),(2,'蓝','blue'),(3,'绿','green');
            INSERT INTO allelor_cms_article_tags (cms_article_id,cms_tags_id) VALUES (1,1),(1,2),(1,3),(2,1),(2,2),(3,1);
            INSERT INTO allelor_cms_article_atlas (cms_article_id,`key`,title,title_en,path,path_en) VALUES (1,'k','图','Picture','p.png','p_en.png');
            INSERT INTO allelor_cms_ad_defines (id,`key`,`desc`) VALUES (1,'banner','横幅'),(2,'side','侧栏');
            INSERT INTO allelor_cms_ad_contents (ad_define_id,`desc`,title,title_en,path,path_en,link,link_en)
                VALUES (1,'b','标题','Title','a.png','a_en.png','/a','/en/a'),(2,'s','侧','Side','s.png','s_en.png','/s','/en/s');";

        /// <summary>
        /// The cast fixes the shape that list calls must keep: data is a List of Dictionary rows.
        /// </summary>
        private static List<Dictionary<string, object>> data(Dictionary<string, object> list) => (List<Dictionary<string, object>>)list["data"];

        private static IEnumerable<string> ids(Dictionary<string, object> list) => data(list).Select(a => a["id"].ToString());

        /// <summary>
        /// Tags are sorted so that assertions ignore query order; each tag entry must be a
        /// Dictionary with a tag key.
        /// </summary>
        private static IEnumerable<object> tags(Dictionary<string, object> article) => ((List<object>)article["tags"]).Select(t => ((Dictionary<string, object>)t)["tag"]).OrderBy(t => t);

        [Fact]
        public void articleListIsPagedWithCountLinkClassAndTags()
        {
            using var _t = new CmsDb(seed);
            // Part news holds articles 1 to 3, so count is 3 although the page has two rows; page
            // one is 2 then 3, matching release-date order descending, which is 2, 3, 1.
            var _page1 = _t.cms.getArticleListByPartName("news", "1", "2", null, "en", false, false, false, false);
            Assert.Equal(3, _page1["count"]);
            Assert.Equal(new[] { "2", "3" }, ids(_page1));
            var _two = data(_page1)[0];
            Assert.Equal("/en/news/2", _two["link"]);
            Assert.Equal("News class", _two["className"]);
            Assert.Equal("d2", _two["downloadPath"]);
            // Article 2 carries tags 1 and 2, which are red and blue in English.
            Assert.Equal(new object[] { "blue", "red" }, tags(_two));
            var _page2 = _t.cms.getArticleListByPartName("news", "2", "2", null, "zh", true, false, false, false, false);
            Assert.Equal(new[] { "1" }, ids(_page2));
            Assert.Equal("d1", data(_page2)[0]["downloadPath"]);
            Assert.Equal(new object[] { "红", "绿", "蓝" }, tags(data(_page2)[0]));
            Assert.Equal("D1", data(_t.cms.getArticleListByPartName("news", "2", "2", null, "en", true, false, false, false, false))[0]["downloadPath"]);
        }

        [Fact]
        public void articleListFiltersAndOrders()
        {
            using var _t = new CmsDb(seed);
            Assert.Equal(new[] { "3" }, ids(_t.cms.getArticleListByPartName("news", "1", "9", "2", "en", false, false, false, false)));
            // Only articles 1 and 3 have is_hot_recommend set, and 3 is released later, so it
            // comes first; on the next line, only article 2 has is_part_recommend set.
            Assert.Equal(new[] { "3", "1" }, ids(_t.cms.getArticleListByPartName("news", "1", "9", null, "en", false, false, true, false)));
            Assert.Equal(new[] { "2" }, ids(_t.cms.getArticleListByPartName("news", "1", "9", null, "en", false, false, false, true)));
            Assert.Equal(new[] { "1", "2", "3" }, ids(_t.cms.getArticleListByPartName("news", "1", "9", null, "en", true, false, false, false)));
            Assert.Equal(new[] { "3", "1", "2" }, ids(_t.cms.getArticleListByPartName("news", "1", "9", null, "en", true, true, false, false)));
        }

        [Fact]
        public void articleByIdWithTagsAtlasAndPreviousNext()
        {
            using var _t = new CmsDb(seed);
            var _one = _t.cms.getArticleById("1", "en");
            Assert.Equal("One", _one["title"]);
            Assert.Equal("news", _one["name"]);
            Assert.Equal(new object[] { "blue", "green", "red" }, tags(_one));
            // child holds the atlas rows, and in en each carries the English path.
            Assert.Equal("p_en.png", ((Dictionary<string, object>)Assert.Single((List<object>)_one["child"]))["path"]);
            // Previous and next follow sort_no descending, which is 2, 1, 3, so article 1 sits
            // between 2 and 3.
            Assert.Equal("/en/news/2", _one["previousIdLink"]);
            Assert.Equal("/en/news/3", _one["nextIdLink"]);
            // Article 2 heads the sort_no order, so both the previous id and its link are null;
            // with the third argument true, downloadPath is d2 in zh and D3 for article 3 in en.
            var _first = _t.cms.getArticleById("2", "zh", true);
            Assert.Null(_first["previousId"]);
            Assert.Null(_first["previousIdLink"]);
            Assert.Equal("d2", _first["downloadPath"]);
            Assert.Null(_t.cms.getArticleById("3", "en")["nextIdLink"]);
            Assert.Equal("D3", _t.cms.getArticleById("3", "en", true)["downloadPath"]);
            // An unknown id gives null, not an exception.
            Assert.Null(_t.cms.getArticleById("99", "en"));
        }

        [Fact]
        public void adDataByKey()
        {
            using var _t = new CmsDb(seed);
            var _ad = Assert.Single(_t.cms.getAdDataByKey("banner", "en"));
            // define is the desc of the banner definition, while title, path and link take their
            // en columns.
            Assert.Equal("横幅", _ad["define"]);
            Assert.Equal("Title", _ad["title"]);
            Assert.Equal("a_en.png", _ad["path"]);
            Assert.Equal("/en/a", _ad["link"]);
        }

        [Fact]
        public void relatedArticlesMostSharedTagsFirst()
        {
            using var _t = new CmsDb(seed);
            // Article 1 shares tags 1 and 2 with article 2 but only tag 1 with article 3; article
            // 4, which has no tags, and article 1 itself are both absent.
            Assert.Equal(new object[] { "Two", "Three" }, _t.cms.getRelatedArticle("1", "en").Select(a => a["title"]));
        }

        [Fact]
        public void articleSortWholeAndUnderOneClass()
        {
            using var _t = new CmsDb(seed);
            var _sort = _t.cms.getArticleSort(null, "en");
            // Without a class id, the top level holds the class 1 articles of both parts, Four
            // included; titles are sorted because their order is not fixed here.
            Assert.Equal(new object[] { "Four", "One", "Two" }, _sort.Select(c => c["title"]).OrderBy(t => t));
            Assert.All(_sort, c => Assert.Equal("News class", c["className"]));
            // Article 3, which is in class 2 under class 1, is the single child of the first node.
            var _notice = Assert.Single((List<TreeData>)_sort[0]["children"]);
            Assert.Equal("Three", _notice["title"]);
            // With class id 1, the single result is article 3 of the child class 2.
            Assert.Equal("Notice class", Assert.Single(_t.cms.getArticleSort("1", "en"))["className"]);
        }
    }
}
