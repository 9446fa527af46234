/*
 * Covers the versioned template and component stores of CmsService: creating a record with version
 * 0.0.1 in use, overwriting or adding versions on save, reading by version, and deleting.
 * Templates and components follow the same rules and are tested in pairs, and the seed supplies
 * only the category rows that their category ids refer to.
 */
using System;
using Allelor.Bms.Dtos;
using Xunit;

namespace Allelor.Tests
{
    public class TemplateTests
    {
        private const string seed = @"
            INSERT INTO allelor_cms_template_categorys (id,`desc`) VALUES (1,'pages'),(2,'parts');
            INSERT INTO allelor_cms_component_categorys (id,`desc`) VALUES (1,'blocks'),(2,'widgets');";

        /// <summary>
        /// Admin id 7 is the value the create and save calls are expected to record as the
        /// administrator id.
        /// </summary>
        private readonly AdminDto admin = new AdminDto { id = 7 };

        [Fact]
        public void templateCreateRecordsVersionOneInUse()
        {
            using var _t = new CmsDb(seed);
            // The arguments are name, desc, category id and content; the result is a dictionary
            // whose id entry is the id of the new template.
            var _id = _t.cms.templateCreate(admin, "home", "首页", "1", "<p>1</p>")["id"].ToString();
            var _info = _t.cms.templateInfo(_id, null);
            // With no version given, templateInfo reads the version in use, and category is the
            // desc of category 1.
            Assert.Equal("0.0.1", _info["version"]);
            Assert.Equal("<p>1</p>", _info["content"]);
            Assert.Equal("pages", _info["category"]);
            Assert.Equal(7, _t.cms.db.query("SELECT create_administrator_id FROM allelor_cms_templates")[0]["create_administrator_id"]);
            Assert.Equal("<p>1</p>", _t.cms.getTemplateContent("home"));
        }

        [Fact]
        public void templateCreateRefusesMissingFieldsAndTakenName()
        {
            using var _t = new CmsDb(seed);
            _t.cms.templateCreate(admin, "home", "首页", "1", "<p>1</p>");
            // Assert.Throws matches the exact type, so these calls must throw System.Exception
            // itself, not a subclass such as ArgumentException. Each empty field is refused, and
            // so is a name that is already taken.
            Assert.Throws<Exception>(() => _t.cms.templateCreate(admin, "", "d", "1", "c"));
            Assert.Throws<Exception>(() => _t.cms.templateCreate(admin, "n", "", "1", "c"));
            Assert.Throws<Exception>(() => _t.cms.templateCreate(admin, "n", "d", "", "c"));
            Assert.Throws<Exception>(() => _t.cms.templateCreate(admin, "n", "d", "1", ""));
            Assert.Throws<Exception>(() => _t.cms.templateCreate(admin, "home", "d", "1", "c"));
        }

        [Fact]
        public void templateSaveOverwritesOrAddsTheNextVersion()
        {
            using var _t = new CmsDb(seed);
            var _id = _t.cms.templateCreate(admin, "home", "首页", "1", "<p>1</p>")["id"].ToString();
            // With the flag false, the content of the version in use is overwritten and the
            // version stays 0.0.1.
            Assert.Equal("0.0.1", _t.cms.templateSave(admin, _id, false, "<p>1b</p>", null, null)["version"]);
            Assert.Equal("<p>1b</p>", _t.cms.templateInfo(_id, null)["content"]);
            // With the flag true, the next version, 0.0.2, is added. templateInfo without a
            // version still shows 1b, so the new version is stored but not put in use, yet desc
            // and category change at once.
            Assert.Equal("0.0.2", _t.cms.templateSave(admin, _id, true, "<p>2</p>", "主页", "2")["version"]);
            var _info = _t.cms.templateInfo(_id, null);
            Assert.Equal("<p>1b</p>", _info["content"]);
            Assert.Equal("主页", _info["desc"]);
            Assert.Equal("parts", _info["category"]);
            Assert.Equal("<p>2</p>", _t.cms.templateInfo(_id, "0.0.2")["content"]);
            Assert.Equal("<p>2</p>", _t.cms.getTemplateContent("home", "0.0.2"));
            // An unknown id makes both save and info throw.
            Assert.Throws<Exception>(() => _t.cms.templateSave(admin, "99", false, "c", null, null));
            Assert.Throws<Exception>(() => _t.cms.templateInfo("99", null));
            // A missing template name yields an empty string, whereas getComponentContent returns
            // null for a missing name.
            Assert.Equal("", _t.cms.getTemplateContent("none"));
        }

        [Fact]
        public void templateDeleteRemovesTheTemplateAndItsContents()
        {
            using var _t = new CmsDb(seed);
            var _id = _t.cms.templateCreate(admin, "home", "首页", "1", "<p>1</p>")["id"].ToString();
            _t.cms.templateDelete(_id);
            // UNION ALL over both tables checks that no template row and no content row remains.
            Assert.Empty(_t.cms.db.query("SELECT id FROM allelor_cms_templates UNION ALL SELECT id FROM allelor_cms_template_contents"));
            // A second delete of the same id throws.
            Assert.Throws<Exception>(() => _t.cms.templateDelete(_id));
        }

        [Fact]
        public void componentCreateRecordsVersionOneInUse()
        {
            using var _t = new CmsDb(seed);
            var _id = _t.cms.componentCreate(admin, "nav", "导航", "1", "<nav/>")["id"].ToString();
            var _info = _t.cms.componentInfo(_id, null);
            Assert.Equal("0.0.1", _info["version"]);
            Assert.Equal("<nav/>", _info["content"]);
            Assert.Equal("blocks", _info["category"]);
            // On create, the component records the admin id as its modifier.
            Assert.Equal(7, _t.cms.db.query("SELECT modify_administrator_id FROM allelor_cms_components")[0]["modify_administrator_id"]);
            Assert.Equal("<nav/>", _t.cms.getComponentContent("nav"));
        }

        [Fact]
        public void componentCreateRefusesMissingFieldsAndTakenName()
        {
            using var _t = new CmsDb(seed);
            _t.cms.componentCreate(admin, "nav", "导航", "1", "<nav/>");
            Assert.Throws<Exception>(() => _t.cms.componentCreate(admin, "", "d", "1", "c"));
            Assert.Throws<Exception>(() => _t.cms.componentCreate(admin, "n", "", "1", "c"));
            Assert.Throws<Exception>(() => _t.cms.componentCreate(admin, "n", "d", "", "c"));
            Assert.Throws<Exception>(() => _t.cms.componentCreate(admin, "n", "d", "1", ""));
            Assert.Throws<Exception>(() => _t.cms.componentCreate(admin, "nav", "d", "1", "c"));
        }

        [Fact]
        public void componentSaveOverwritesOrAddsTheNextVersion()
        {
            using var _t = new CmsDb(seed);
            var _id = _t.cms.componentCreate(admin, "nav", "导航", "1", "<nav/>")["id"].ToString();
            // Component save mirrors template save: false overwrites the version in use, and true
            // adds 0.0.2 without putting it in use but updates desc and category.
            Assert.Equal("0.0.1", _t.cms.componentSave(admin, _id, false, "<nav>b</nav>", null, null)["version"]);
            Assert.Equal("<nav>b</nav>", _t.cms.componentInfo(_id, null)["content"]);
            Assert.Equal("0.0.2", _t.cms.componentSave(admin, _id, true, "<nav>2</nav>", "菜单", "2")["version"]);
            var _info = _t.cms.componentInfo(_id, null);
            Assert.Equal("<nav>b</nav>", _info["content"]);
            Assert.Equal("菜单", _info["desc"]);
            Assert.Equal("widgets", _info["category"]);
            Assert.Equal("<nav>2</nav>", _t.cms.componentInfo(_id, "0.0.2")["content"]);
            Assert.Equal("<nav>2</nav>", _t.cms.getComponentContent("nav", "0.0.2"));
            Assert.Throws<Exception>(() => _t.cms.componentSave(admin, "99", false, "c", null, null));
            Assert.Throws<Exception>(() => _t.cms.componentInfo("99", null));
            // A missing component name gives null, not the empty string that templates return.
            Assert.Null(_t.cms.getComponentContent("none"));
        }

        [Fact]
        public void componentDeleteRemovesTheComponentAndItsContents()
        {
            using var _t = new CmsDb(seed);
            var _id = _t.cms.componentCreate(admin, "nav", "导航", "1", "<nav/>")["id"].ToString();
            _t.cms.componentDelete(_id);
            Assert.Empty(_t.cms.db.query("SELECT id FROM allelor_cms_components UNION ALL SELECT id FROM allelor_cms_component_contents"));
        }
    }
}
