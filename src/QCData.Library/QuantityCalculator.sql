-- The QuantityCalculator database of the quantity calculator add-in (MariaDB or MySQL), with the
-- user of the add-in's connection string. Keywords and level elevations (mm) are stored as
-- comma-separated lists.
CREATE DATABASE IF NOT EXISTS QuantityCalculator CHARACTER SET utf8mb4;
USE QuantityCalculator;

CREATE TABLE IF NOT EXISTS QuantityItems (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ItemCoding VARCHAR(50),
    ItemName VARCHAR(200) NOT NULL,
    TypeName VARCHAR(100),
    RvtDocument VARCHAR(200),
    ClassName VARCHAR(100),
    CategoryId INT NOT NULL DEFAULT 0,
    BuiltInParameter VARCHAR(100),
    SpecifiedMethod VARCHAR(100),
    Levels VARCHAR(500) NOT NULL DEFAULT '',
    ModelKeyWords VARCHAR(500) NOT NULL DEFAULT '',
    ItemDescription TEXT,
    MeasureUnit VARCHAR(10)
);

CREATE TABLE IF NOT EXISTS QuotaItems (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ItemCoding VARCHAR(50),
    ItemName VARCHAR(200) NOT NULL,
    TypeName VARCHAR(100),
    RvtDocument VARCHAR(200),
    ClassName VARCHAR(100),
    CategoryId INT NOT NULL DEFAULT 0,
    BuiltInParameter VARCHAR(100),
    SpecifiedMethod VARCHAR(100),
    Levels VARCHAR(500) NOT NULL DEFAULT '',
    ModelKeyWords VARCHAR(500) NOT NULL DEFAULT '',
    ItemDescription TEXT,
    MeasureUnit VARCHAR(10),
    Rate DOUBLE NOT NULL DEFAULT 0,
    QuotaMethod VARCHAR(100),
    QuantityItemName VARCHAR(200),
    Quantity DOUBLE NOT NULL DEFAULT 0
);

CREATE USER IF NOT EXISTS 'sa'@'localhost' IDENTIFIED BY 'YOUR_PASSWORD';
CREATE USER IF NOT EXISTS 'sa'@'127.0.0.1' IDENTIFIED BY 'YOUR_PASSWORD';
GRANT ALL ON QuantityCalculator.* TO 'sa'@'localhost';
GRANT ALL ON QuantityCalculator.* TO 'sa'@'127.0.0.1';
