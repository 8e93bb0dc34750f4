-- The site's tables, named as Entity Framework Core maps them.
CREATE TABLE IF NOT EXISTS users ("Uid" serial PRIMARY KEY, "UserName" text, "Password" text);
CREATE TABLE IF NOT EXISTS adposts ("Id" serial PRIMARY KEY, "Uid" int, "Type" text, "Description" text);
CREATE TABLE IF NOT EXISTS admins ("UserName" text PRIMARY KEY, "Password" text);
CREATE TABLE IF NOT EXISTS comment_mng ("Cid" serial PRIMARY KEY, "Id" int, "Comment" text);
