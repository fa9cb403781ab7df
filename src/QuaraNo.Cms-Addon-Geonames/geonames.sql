CREATE TABLE IF NOT EXISTS geonames_admin1_code (
    id INT UNSIGNED NOT NULL AUTO_INCREMENT,
    fk_geonames_admin1 INT UNSIGNED NULL,
    admin1_code VARCHAR(12) NULL,
    description1 VARCHAR(50) NULL,
    description2 VARCHAR(50) NULL,
    PRIMARY KEY (id),
    KEY ix_geonames_admin1 (fk_geonames_admin1),
    KEY ix_admin1_code (admin1_code)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS geonames_city (
    id INT UNSIGNED NOT NULL AUTO_INCREMENT,
    fk_geonames INT UNSIGNED NULL,
    fk_admin1_code INT UNSIGNED NULL,
    name VARCHAR(200) NULL,
    name_ascii VARCHAR(200) NULL,
    name_alternate TEXT NULL,
    latitude DOUBLE NULL,
    longitude DOUBLE NULL,
    feature_class VARCHAR(1) NULL,
    feature_code VARCHAR(10) NULL,
    country_code VARCHAR(2) NULL,
    cc2 VARCHAR(200) NULL,
    admin1_code VARCHAR(20) NULL,
    admin2_code VARCHAR(80) NULL,
    admin3_code VARCHAR(20) NULL,
    admin4_code VARCHAR(20) NULL,
    population VARCHAR(19) NULL,
    elevation INT NULL,
    dem INT NULL,
    timezone VARCHAR(40) NULL,
    modification_date DATETIME NULL,
    PRIMARY KEY (id),
    UNIQUE KEY ux_geonames (fk_geonames),
    KEY ix_admin1_code (fk_admin1_code),
    KEY ix_latitude (latitude),
    KEY ix_longitude (longitude),
    KEY ix_feature_class (feature_class),
    KEY ix_feature_code (feature_code)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS geonames_zipcode (
    id INT UNSIGNED NOT NULL AUTO_INCREMENT,
    cn VARCHAR(2) NULL,
    zipcode INT NULL,
    city VARCHAR(80) NULL,
    state VARCHAR(25) NULL,
    latitude DOUBLE NULL,
    longitude DOUBLE NULL,
    PRIMARY KEY (id),
    KEY ix_cn (cn),
    KEY ix_zipcode (zipcode)
) DEFAULT CHARSET = utf8mb4;
