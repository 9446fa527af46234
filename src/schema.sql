-- Schema of the CMS module and the language table that BmsSystemService reads.
-- Each column that CmsService suffixes by language stands once a defined language: "" and "_en".

CREATE TABLE allelor_bms_languages (
  `key` VARCHAR(16) PRIMARY KEY,
  `name` VARCHAR(64) NOT NULL,
  suffix VARCHAR(16) NOT NULL
);
INSERT INTO allelor_bms_languages (`key`, `name`, suffix) VALUES ('zh', '中文', ''), ('en', 'English', '_en');

CREATE TABLE allelor_cms_parts (
  id INT AUTO_INCREMENT PRIMARY KEY,
  parent_id INT NOT NULL DEFAULT 0,
  cms_part_type_id INT,
  `name` VARCHAR(128) NOT NULL UNIQUE,
  `desc` VARCHAR(255), desc_en VARCHAR(255),
  seo_keywords VARCHAR(255), seo_keywords_en VARCHAR(255),
  seo_desc VARCHAR(255), seo_desc_en VARCHAR(255),
  cms_cover_template_id INT,
  cms_list_template_id INT,
  cms_article_template_id INT,
  page_size INT NOT NULL DEFAULT 10,
  sort_no INT NOT NULL DEFAULT 0,
  is_home TINYINT(1) NOT NULL DEFAULT 0
);

CREATE TABLE allelor_cms_template_categorys (
  id INT AUTO_INCREMENT PRIMARY KEY,
  `desc` VARCHAR(255)
);

CREATE TABLE allelor_cms_templates (
  id INT AUTO_INCREMENT PRIMARY KEY,
  cms_template_category_id INT,
  use_template_content_id INT,
  `name` VARCHAR(128) NOT NULL UNIQUE,
  `desc` VARCHAR(255),
  create_administrator_id INT,
  modify_administrator_id INT,
  updated_at VARCHAR(64),
  created_at VARCHAR(64)
);

CREATE TABLE allelor_cms_template_contents (
  id INT AUTO_INCREMENT PRIMARY KEY,
  cms_template_id INT NOT NULL,
  `version` VARCHAR(16) NOT NULL,
  content MEDIUMTEXT,
  create_administrator_id INT,
  modify_administrator_id INT,
  updated_at VARCHAR(64),
  created_at VARCHAR(64)
);

CREATE TABLE allelor_cms_component_categorys (
  id INT AUTO_INCREMENT PRIMARY KEY,
  `desc` VARCHAR(255)
);

CREATE TABLE allelor_cms_components (
  id INT AUTO_INCREMENT PRIMARY KEY,
  cms_component_category_id INT,
  use_component_content_id INT,
  `name` VARCHAR(128) NOT NULL UNIQUE,
  `desc` VARCHAR(255),
  create_administrator_id INT,
  modify_administrator_id INT,
  updated_at VARCHAR(64),
  created_at VARCHAR(64)
);

CREATE TABLE allelor_cms_component_contents (
  id INT AUTO_INCREMENT PRIMARY KEY,
  cms_component_id INT NOT NULL,
  `version` VARCHAR(16) NOT NULL,
  content MEDIUMTEXT,
  create_administrator_id INT,
  modify_administrator_id INT,
  updated_at VARCHAR(64),
  created_at VARCHAR(64)
);

CREATE TABLE allelor_cms_article_class (
  id INT AUTO_INCREMENT PRIMARY KEY,
  parent_id INT NOT NULL DEFAULT 0,
  class_name VARCHAR(128), class_name_en VARCHAR(128)
);

CREATE TABLE allelor_cms_articles (
  id INT AUTO_INCREMENT PRIMARY KEY,
  cms_part_id INT NOT NULL,
  class_id INT NOT NULL,
  cover VARCHAR(255),
  release_date DATETIME,
  created_at DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  author VARCHAR(128),
  location VARCHAR(128),
  title VARCHAR(255), title_en VARCHAR(255),
  sub_title VARCHAR(255), sub_title_en VARCHAR(255),
  content MEDIUMTEXT, content_en MEDIUMTEXT,
  seo_keywords VARCHAR(255), seo_keywords_en VARCHAR(255),
  seo_desc VARCHAR(255), seo_desc_en VARCHAR(255),
  `desc` VARCHAR(255), desc_en VARCHAR(255),
  download_path VARCHAR(255), download_path_en VARCHAR(255),
  is_new TINYINT(1) NOT NULL DEFAULT 0,
  is_top TINYINT(1) NOT NULL DEFAULT 0,
  is_hot_recommend TINYINT(1) NOT NULL DEFAULT 0,
  is_part_recommend TINYINT(1) NOT NULL DEFAULT 0,
  sort_no INT NOT NULL DEFAULT 0
);

CREATE TABLE allelor_cms_tags (
  id INT AUTO_INCREMENT PRIMARY KEY,
  tag VARCHAR(128), tag_en VARCHAR(128),
  icon VARCHAR(255), icon_en VARCHAR(255)
);

CREATE TABLE allelor_cms_article_tags (
  cms_article_id INT NOT NULL,
  cms_tags_id INT NOT NULL,
  PRIMARY KEY (cms_article_id, cms_tags_id)
);

CREATE TABLE allelor_cms_article_atlas (
  id INT AUTO_INCREMENT PRIMARY KEY,
  cms_article_id INT NOT NULL,
  `key` VARCHAR(128),
  title VARCHAR(255), title_en VARCHAR(255),
  path VARCHAR(255), path_en VARCHAR(255)
);

CREATE TABLE allelor_cms_ad_defines (
  id INT AUTO_INCREMENT PRIMARY KEY,
  `key` VARCHAR(128) NOT NULL UNIQUE,
  `desc` VARCHAR(255)
);

CREATE TABLE allelor_cms_ad_contents (
  id INT AUTO_INCREMENT PRIMARY KEY,
  ad_define_id INT NOT NULL,
  `desc` VARCHAR(255),
  title VARCHAR(255), title_en VARCHAR(255),
  path VARCHAR(255), path_en VARCHAR(255),
  link VARCHAR(255), link_en VARCHAR(255)
);
