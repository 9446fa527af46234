/*
 * Checks the part, template, menu and URL lookups of CmsService on a fresh database seeded with
 * three parts: news at the top with notice under it, and about at the top. In the seed, notice has
 * no cover template, and about has no list or article template.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Allelor.Tests
{
    public class PartTests
    {
        private const string seed = @"
            INSERT INTO allelor_cms_template_categorys (id,`desc`) VALUES (1,'pages');
            INSERT INTO allelor_cms_templates (id,cms_template_category_id,use_template_content_id,`name`,`desc`)
                VALUES (1,1,1,'coverT','c'),(2,1,2,'listT','l'),(3,1,3,'articleT','a');
            INSERT INTO allelor_cms_parts (id,parent_id,`name`,`desc`,desc_en,cms_cover_template_id,cms_list_template_id,cms_article_template_id,page_size,sort_no)
                VALUES (1,0,'news','新闻','News',1,2,3,20,2),(2,1,'notice','公告','Notice',NULL,2,3,10,1),(3,0,'about','关于','About',1,NULL,NULL,10,1);";

        [Fact]
        public void defaultPartNameIsTheHomePartOrHome()
        {
            using var _t = new CmsDb(seed);
            // No seeded part has is_home set, so the name falls back to home; after is_home is set
            // on part 3, the result is about.
            Assert.Equal("home", _t.cms.getDefaultPartName());
            _t.cms.db.execute("UPDATE allelor_cms_parts SET is_home=1 WHERE id=3", null);
            Assert.Equal("about", _t.cms.getDefaultPartName());
        }

        [Fact]
        public void partDataByIdAndByNameInBothLanguages()
        {
            using var _t = new CmsDb(seed);
            var _zh = _t.cms.getPartDataById("1", "zh");
            Assert.Equal("新闻", _zh["desc"]);
            // The url joins the language key and the part name.
            Assert.Equal("/zh/news", _zh["url"]);
            Assert.Equal("coverT", ((Dictionary<string, object>)_zh["coverTemplate"])["name"]);
            Assert.Equal("listT", ((Dictionary<string, object>)_zh["listTemplate"])["name"]);
            Assert.Equal("articleT", ((Dictionary<string, object>)_zh["articleTemplate"])["name"]);
            var _en = _t.cms.getPartDataByName("notice", "en");
            Assert.Equal("Notice", _en["desc"]);
            // notice has a NULL cover template; for it, the expected url is empty and the
            // coverTemplate key is absent rather than null.
            Assert.Equal("", _en["url"]);
            Assert.False(_en.ContainsKey("coverTemplate"));
            Assert.Equal("listT", ((Dictionary<string, object>)_en["listTemplate"])["name"]);
            // Unknown ids and unknown names both give null.
            Assert.Null(_t.cms.getPartDataById("9", "en"));
            Assert.Null(_t.cms.getPartDataByName("none", "en"));
        }

        [Fact]
        public void partTemplateDataByType()
        {
            using var _t = new CmsDb(seed);
            Assert.Equal("coverT", _t.cms.getPartTemplateDataByName("news", "cover")["templateName"]);
            Assert.Equal("listT", _t.cms.getPartTemplateDataByName("news", "list")["templateName"]);
            var _article = _t.cms.getPartTemplateDataByName("news", "article");
            Assert.Equal("articleT", _article["templateName"]);
            // pageSize is the page_size of the part, which is 20 for news.
            Assert.Equal(20, _article["pageSize"]);
            Assert.Null(_t.cms.getPartTemplateDataByName("none", "list"));
        }

        [Fact]
        public void menusWholeAndUnderOneId()
        {
            using var _t = new CmsDb(seed);
            var _menus = _t.cms.getMenus("en");
            // Top-level parts come in sort_no descending order, so news with 2 comes before about
            // with 1, and children are nested under them.
            Assert.Equal(new object[] { "news", "about" }, _menus.Select(m => m["name"]));
            Assert.Equal("/en/about", _menus[1]["url"]);
            var _children = (List<Allelor.Core.Support.Tree.TreeData>)_menus[0]["children"];
            Assert.Equal("Notice", Assert.Single(_children)["desc"]);
            // Giving id 1 returns only the parts under news, with desc taken from the zh column.
            var _under = Assert.Single(_t.cms.getMenus("zh", "1"));
            Assert.Equal("公告", _under["desc"]);
            Assert.Equal("", _under["url"]);
        }

        [Fact]
        public void urlsInEveryLanguage()
        {
            using var _t = new CmsDb();
            // Each placeholder in braces is replaced by the matching argument.
            Assert.Equal("/en/news/7/list2", _t.cms.getUrl("/{langKey}/{partName}/{articleId}/list{pageNo}", "news", "7", "2", "en"));
            Assert.Equal("/en/news", _t.cms.getPartUrl("news", "en"));
            Assert.Equal("/zh/news/list3", _t.cms.getListUrl("news", "3", "zh"));
            Assert.Equal("/en/news/7", _t.cms.getArticleUrl("news", "7", "en"));
            // Only languages other than the given one are returned, so for zh the shipped schema
            // must define exactly one other language, en.
            var _other = Assert.Single(_t.cms.getLanguageUrls("/{langKey}/{partName}/{articleId}", "news", "7", null, "zh"));
            Assert.Equal("en", _other["langKey"]);
            Assert.Equal("/en/news/7", _other["url"]);
        }
    }
}
