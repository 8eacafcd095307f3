-- Seed of the stand-in application server's in-memory database.
CREATE TABLE users (code TEXT PRIMARY KEY, password TEXT, name TEXT, type TEXT);
CREATE TABLE programs (code TEXT PRIMARY KEY, name TEXT, path TEXT);
CREATE TABLE companies (code TEXT PRIMARY KEY, name TEXT);
CREATE TABLE exits (user TEXT, company TEXT, program TEXT, date TEXT);
CREATE TABLE rmt (user TEXT, program TEXT, action TEXT, detail TEXT);
CREATE TABLE articles (code INTEGER PRIMARY KEY, name TEXT, price DOUBLE);

INSERT INTO users VALUES ('ADMIN', 'secret', 'Administrator', 'A');
INSERT INTO users VALUES ('CLERK', 'clerk1', 'Sales clerk', 'U');
INSERT INTO programs VALUES ('VENTAS', 'Sales', 'C:\Programs\Ventas.exe');
INSERT INTO programs VALUES ('STOCK', 'Stock', 'C:\Programs\Stock.exe');
INSERT INTO companies VALUES ('01', 'Main company');
INSERT INTO companies VALUES ('02', 'Branch');
INSERT INTO articles VALUES (1, 'Chair', 45.5);
INSERT INTO articles VALUES (2, 'Table', 120.0);
INSERT INTO articles VALUES (3, 'Lamp', 19.9);
