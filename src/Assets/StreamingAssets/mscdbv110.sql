-- Placeholder data written for this project (short plain texts, made-up positions).
-- Build (delete the .bytes first): python3 -c "import sqlite3,sys; c=sqlite3.connect(sys.argv[1]); c.executescript(open(sys.argv[2],encoding='utf-8').read()); c.commit()" src/Assets/StreamingAssets/mscdbv110.bytes src/Assets/StreamingAssets/mscdbv110.sql
-- Ids/enums INTEGER (DbConverter.GetNullLong takes Int64 only); floats REAL.
CREATE TABLE nominal(nominal_id INTEGER PRIMARY KEY,nominal_value INTEGER NOT NULL);
CREATE TABLE modification(modification_id INTEGER PRIMARY KEY,nominal_id INTEGER NOT NULL,modification_year INTEGER NOT NULL,modification_fullname INTEGER NOT NULL,modification_description INTEGER NOT NULL,modification_polymer INTEGER NOT NULL DEFAULT 0,bnk_size_width INTEGER NOT NULL,bnk_size_height INTEGER NOT NULL);
CREATE TABLE picture(picture_id INTEGER PRIMARY KEY,modification_id INTEGER NOT NULL,pic_light_code TEXT NOT NULL,pic_a TEXT NOT NULL,pic_r TEXT NOT NULL,pic_a_transparentmask TEXT,pic_r_transparentmask TEXT);
CREATE TABLE sign_type(sign_type_id INTEGER PRIMARY KEY,sign_type_description INTEGER);
CREATE TABLE sign(sign_id INTEGER PRIMARY KEY,modification_id INTEGER NOT NULL,sign_type_id INTEGER NOT NULL,sign_side INTEGER NOT NULL,sign_name INTEGER,sign_description INTEGER,sign_x REAL NOT NULL,sign_y REAL NOT NULL,sign_min_x REAL NOT NULL,sign_min_y REAL NOT NULL,sign_max_x REAL NOT NULL,sign_max_y REAL NOT NULL,sign_show_type INTEGER,sign_res1 INTEGER,sign_res2 INTEGER,sign_res3 INTEGER,sign_res4 INTEGER,sign_res5 INTEGER,sign_res6 INTEGER,sign_res7 INTEGER,sign_view_rotate_angle REAL,sign_loupe_scale_value REAL,is_hide INTEGER DEFAULT 0,sign_scale_value REAL);
CREATE TABLE sign_res(sign_res_id INTEGER PRIMARY KEY,res_path TEXT NOT NULL,pos_x REAL,pos_y REAL,pos_z REAL,width REAL,height REAL,scale_x REAL,scale_y REAL,scale_z REAL,move_min_x REAL,move_min_y REAL,move_max_x REAL,move_max_y REAL,pivot_x REAL,pivot_y REAL,layer INTEGER);
CREATE TABLE string_res(id INTEGER PRIMARY KEY,rus_string TEXT NOT NULL,eng_string TEXT NOT NULL);
CREATE TABLE audio(audio_id INTEGER PRIMARY KEY,audio_path TEXT NOT NULL);
CREATE TABLE string_to_audio(id INTEGER PRIMARY KEY,id_string INTEGER NOT NULL,id_audio INTEGER NOT NULL,[order] INTEGER NOT NULL,language TEXT NOT NULL);
INSERT INTO nominal VALUES(1,5000),(2,2000),(3,1000);
INSERT INTO modification VALUES
(1,1,2010,11,12,0,1800,800),
(2,2,2017,13,14,0,1800,800),
(3,3,2010,15,16,0,1800,800),
(4,1,1997,17,18,0,1800,800);
INSERT INTO picture(modification_id,pic_light_code,pic_a,pic_r,pic_a_transparentmask,pic_r_transparentmask) VALUES
(1,'vl','Image/Banknotes/5000/2010/a.png','Image/Banknotes/5000/2010/r.png','Image/Banknotes/5000/2010/a_mask.png','Image/Banknotes/5000/2010/r_mask.png'),
(2,'vl','Image/Banknotes/2000/2017/a.png','Image/Banknotes/2000/2017/r.png','Image/Banknotes/2000/2017/a_mask.png','Image/Banknotes/2000/2017/r_mask.png'),
(3,'vl','Image/Banknotes/1000/2010/a.png','Image/Banknotes/1000/2010/r.png',NULL,NULL),
(4,'vl','Image/Banknotes/5000/1997/a.png','Image/Banknotes/5000/1997/r.png',NULL,NULL);
INSERT INTO sign_type VALUES(1,1),(2,2),(3,3),(4,4);
INSERT INTO string_res VALUES
(1,'Просвет','Against the light'),
(2,'Лупа','Magnifier'),
(3,'Наклон','Tilt'),
(4,'На ощупь','Touch'),
(11,'5000 рублей 2010','5000 roubles 2010'),
(12,'Банкнота 5000 рублей, модификация 2010 года.','5000-rouble note, 2010 modification.'),
(13,'2000 рублей 2017','2000 roubles 2017'),
(14,'Банкнота 2000 рублей образца 2017 года.','2000-rouble note, 2017 issue.'),
(15,'1000 рублей 2010','1000 roubles 2010'),
(16,'Банкнота 1000 рублей, модификация 2010 года.','1000-rouble note, 2010 modification.'),
(17,'5000 рублей 1997','5000 roubles 1997'),
(18,'Банкнота 5000 рублей образца 1997 года.','5000-rouble note, 1997 issue.'),
(101,'Водяной знак','Watermark'),
(102,'Локальный водяной знак','Local watermark'),
(103,'Микроперфорация','Microperforation'),
(104,'Микротекст','Microtext'),
(105,'Скрытое изображение','Latent image'),
(106,'Меняющий цвет элемент','Colour-shifting element'),
(107,'Защитная нить','Security thread'),
(108,'Рельефные штрихи','Raised lines'),
(109,'Переливающийся элемент','Iridescent element'),
(110,'Переменная краска','Colour-changing ink'),
(111,'Объёмное изображение','3D image'),
(112,'Сменяющееся изображение','Changing image'),
(113,'Четыре изображения','Four images'),
(114,'Микроузор','Micropattern'),
(201,'Виден на просвет.','Seen against the light.'),
(202,'Светлый участок на просвет.','A light area against the light.'),
(203,'Мелкие отверстия видны на просвет.','Tiny holes seen against the light.'),
(204,'Мелкий текст виден под лупой.','Small text seen with a magnifier.'),
(205,'Изображение видно под углом.','An image appears at an angle.'),
(206,'При наклоне меняет цвет.','Changes colour when tilted.'),
(207,'Нить с изображениями видна при наклоне.','The thread shows images when tilted.'),
(208,'Рельеф ощущается на ощупь.','The relief can be felt.'),
(209,'Блестит и меняет цвет.','Shines and changes colour.'),
(210,'Цвет краски меняется при наклоне.','The ink colour changes when tilted.'),
(211,'Изображение выглядит объёмным.','The image looks three-dimensional.'),
(212,'При повороте видно другое изображение.','Another image appears when turned.'),
(213,'При наклоне в разные стороны видны разные изображения.','Each tilt direction shows another image.'),
(214,'Тонкий узор виден под лупой.','A fine pattern seen with a magnifier.');
INSERT INTO audio SELECT id,'Audio/Rus/s'||id FROM string_res WHERE id>10;
INSERT INTO audio SELECT id+1000,'Audio/Eng/s'||id FROM string_res WHERE id>10;
INSERT INTO string_to_audio(id_string,id_audio,[order],language) SELECT id,id,1,'Rus' FROM string_res WHERE id>10;
INSERT INTO string_to_audio(id_string,id_audio,[order],language) SELECT id,id+1000,1,'Eng' FROM string_res WHERE id>10;
-- string 12 (Rus) has two clips; [order] puts the later row first
INSERT INTO audio VALUES(2012,'Audio/Rus/s12_0');
INSERT INTO string_to_audio(id_string,id_audio,[order],language) VALUES(12,2012,0,'Rus');
INSERT INTO sign VALUES
(1,1,1,1,101,201,0.5,0.12,0.2,0.02,0.8,0.22,3,1,2,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(2,1,1,1,103,203,0.75,0.85,0.65,0.77,0.85,0.93,4,3,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(3,1,2,1,104,204,0.3,0.4,0.2,0.32,0.4,0.48,5,4,NULL,NULL,NULL,NULL,NULL,NULL,NULL,3.0,0,NULL),
(4,1,2,1,114,214,0.8,0.6,0.7,0.52,0.9,0.68,5,5,6,NULL,NULL,NULL,NULL,NULL,NULL,4.0,0,1.5),
(5,1,3,1,105,205,0.2,0.75,0.1,0.67,0.3,0.83,6,7,8,NULL,NULL,NULL,NULL,NULL,90.0,NULL,0,NULL),
(6,1,3,1,106,206,0.55,0.8,0.45,0.72,0.65,0.88,8,9,10,11,12,13,NULL,NULL,NULL,NULL,0,NULL),
(7,1,3,1,107,207,0.5,0.33,0.0,0.3,1.0,0.36,10,14,15,16,17,NULL,NULL,NULL,NULL,NULL,0,NULL),
(8,1,4,1,108,208,0.5,0.03,0.3,0,0.7,0.06,14,18,19,20,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(9,1,3,1,106,206,0.55,0.8,0.45,0.72,0.65,0.88,8,NULL,21,22,12,23,NULL,NULL,NULL,NULL,1,NULL),
(10,1,1,2,102,202,0.5,0.88,0.4,0.8,0.6,0.96,3,24,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(11,1,2,2,104,204,0.2,0.3,0.1,0.22,0.3,0.38,5,25,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(12,1,3,2,107,207,0.5,0.62,0.0,0.59,1.0,0.65,12,26,27,28,29,NULL,NULL,NULL,NULL,NULL,0,NULL),
(13,2,1,1,101,201,0.45,0.15,0.15,0.05,0.75,0.25,3,30,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(14,2,1,1,109,209,0.7,0.8,0.6,0.72,0.8,0.88,7,31,32,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(15,2,3,1,110,210,0.25,0.8,0.15,0.72,0.35,0.88,15,33,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(16,2,3,1,106,206,0.6,0.55,0.5,0.47,0.7,0.63,9,NULL,34,35,36,37,38,39,NULL,NULL,0,NULL),
(17,2,3,1,111,211,0.5,0.3,0.4,0.22,0.6,0.38,1,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(18,2,2,1,104,204,0.15,0.45,0.05,0.37,0.25,0.53,5,40,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(19,2,4,1,108,208,0.1,0.5,0.06,0.35,0.14,0.65,14,41,42,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(20,2,3,2,113,213,0.5,0.5,0.4,0.42,0.6,0.58,17,43,44,45,46,NULL,NULL,NULL,NULL,NULL,0,NULL),
(21,2,3,2,111,211,0.3,0.15,0.2,0.07,0.4,0.23,2,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(22,2,2,2,114,214,0.7,0.7,0.6,0.62,0.8,0.78,5,47,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,2.0),
(23,3,1,1,101,201,0.5,0.15,0.2,0.05,0.8,0.25,3,48,49,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(24,3,1,1,112,212,0.3,0.8,0.2,0.72,0.4,0.88,16,50,51,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(25,3,3,1,109,209,0.75,0.75,0.65,0.67,0.85,0.83,7,52,53,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(26,3,3,1,107,207,0.5,0.6,0.0,0.57,1.0,0.63,11,54,55,56,57,58,NULL,NULL,NULL,NULL,0,NULL),
(27,3,2,1,104,204,0.2,0.35,0.1,0.27,0.3,0.43,5,59,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(28,3,3,2,107,207,0.5,0.45,0.0,0.42,1.0,0.48,13,60,61,62,63,64,NULL,NULL,NULL,NULL,0,NULL),
(29,3,3,2,112,212,0.6,0.2,0.5,0.12,0.7,0.28,16,65,66,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(30,3,1,2,103,203,0.8,0.85,0.7,0.77,0.9,0.93,4,67,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL),
(31,3,4,2,108,208,0.85,0.3,0.8,0.15,0.9,0.45,14,68,69,70,NULL,NULL,NULL,NULL,NULL,NULL,0,NULL);
INSERT INTO sign_res(sign_res_id,res_path,pos_x,pos_y,width,height,layer) VALUES
(1,'Image/Banknotes/5000/2010/Signs/r1.png',-684.0,0.0,360.0,480.0,-1),
(2,'Image/Banknotes/5000/2010/Signs/r2.png',-684.0,0.0,360.0,480.0,1),
(3,'Image/Banknotes/5000/2010/Signs/r3.png',630.0,200.0,288.0,160.0,0),
(4,'Image/Banknotes/5000/2010/Signs/r4.png',-180.0,-160.0,288.0,160.0,NULL),
(5,'Image/Banknotes/5000/2010/Signs/r5.png',180.0,240.0,288.0,160.0,NULL),
(6,'Image/Banknotes/5000/2010/Signs/r6.png',180.0,240.0,288.0,160.0,NULL),
(7,'Image/Banknotes/5000/2010/Signs/r7.png',450.0,-240.0,288.0,160.0,NULL),
(8,'Image/Banknotes/5000/2010/Signs/r8.png',450.0,-240.0,288.0,160.0,NULL),
(9,'Image/Banknotes/5000/2010/Signs/r9.png',540.0,40.0,288.0,160.0,NULL),
(10,'Image/Banknotes/5000/2010/Signs/r10.png',540.0,40.0,288.0,160.0,NULL),
(11,'Image/Banknotes/5000/2010/Signs/r11.png',540.0,40.0,288.0,160.0,NULL),
(12,'Image/Banknotes/5000/2010/Signs/r12_mask.png',540.0,40.0,288.0,160.0,NULL),
(14,'Image/Banknotes/5000/2010/Signs/r14.png',-306.0,0.0,108.0,800.0,NULL),
(15,'Image/Banknotes/5000/2010/Signs/r15_mask.png',-306.0,0.0,108.0,800.0,NULL),
(19,'Image/Banknotes/5000/2010/Signs/TouchMode/linesmacro_toucharea.png',-846.0,0.0,108.0,320.0,NULL),
(20,'Image/Banknotes/5000/2010/Signs/r20.png',-846.0,0.0,108.0,320.0,NULL),
(21,'Image/Banknotes/5000/2010/Signs/r21.png',540.0,40.0,288.0,160.0,NULL),
(22,'Image/Banknotes/5000/2010/Signs/r22.png',540.0,40.0,288.0,160.0,NULL),
(24,'Image/Banknotes/5000/2010/Signs/r24.png',684.0,0.0,288.0,160.0,-1),
(25,'Image/Banknotes/5000/2010/Signs/r25.png',-360.0,-240.0,288.0,160.0,NULL),
(26,'Image/Banknotes/5000/2010/Signs/r26.png',216.0,0.0,108.0,800.0,NULL),
(27,'Image/Banknotes/5000/2010/Signs/r27_mask.png',216.0,0.0,108.0,800.0,NULL),
(30,'Image/Banknotes/2000/2017/Signs/r30.png',-630.0,-40.0,360.0,480.0,-1),
(31,'Image/Banknotes/2000/2017/Signs/r31.png',540.0,160.0,288.0,160.0,NULL),
(32,'Image/Banknotes/2000/2017/Signs/r32.png',540.0,160.0,288.0,160.0,NULL),
(33,'Image/Banknotes/2000/2017/Signs/r33.png',540.0,-200.0,288.0,160.0,NULL),
(34,'Image/Banknotes/2000/2017/Signs/r34.png',90.0,80.0,288.0,160.0,NULL),
(35,'Image/Banknotes/2000/2017/Signs/r35.png',90.0,80.0,288.0,160.0,NULL),
(36,'Image/Banknotes/2000/2017/Signs/r36_mask.png',90.0,80.0,288.0,160.0,NULL),
(38,'Image/Banknotes/2000/2017/Signs/r38.png',90.0,80.0,288.0,160.0,NULL),
(40,'Image/Banknotes/2000/2017/Signs/r40.png',-90.0,-280.0,288.0,160.0,NULL),
(42,'Image/Banknotes/2000/2017/Signs/r42_toucharea.png',0.0,-320.0,540.0,64.0,NULL),
(43,'Image/Banknotes/2000/2017/Signs/r43.png',0.0,0.0,288.0,160.0,NULL),
(44,'Image/Banknotes/2000/2017/Signs/r44.png',0.0,0.0,288.0,160.0,NULL),
(45,'Image/Banknotes/2000/2017/Signs/r45.png',0.0,0.0,288.0,160.0,NULL),
(46,'Image/Banknotes/2000/2017/Signs/r46.png',0.0,0.0,288.0,160.0,NULL),
(47,'Image/Banknotes/2000/2017/Signs/r47.png',360.0,160.0,288.0,160.0,NULL),
(48,'Image/Banknotes/1000/2010/Signs/r48.png',-630.0,0.0,360.0,480.0,-1),
(49,'Image/Banknotes/1000/2010/Signs/r49.png',-630.0,0.0,360.0,480.0,1),
(50,'Image/Banknotes/1000/2010/Signs/r50.png',540.0,-160.0,288.0,160.0,NULL),
(51,'Image/Banknotes/1000/2010/Signs/r51.png',540.0,-160.0,288.0,160.0,NULL),
(52,'Image/Banknotes/1000/2010/Signs/r52.png',450.0,200.0,288.0,160.0,NULL),
(53,'Image/Banknotes/1000/2010/Signs/r53.png',450.0,200.0,288.0,160.0,NULL),
(54,'Image/Banknotes/1000/2010/Signs/r54.png',180.0,0.0,108.0,800.0,NULL),
(55,'Image/Banknotes/1000/2010/Signs/r55_mask.png',180.0,0.0,108.0,800.0,NULL),
(58,'Image/Banknotes/1000/2010/Signs/r58.png',180.0,0.0,108.0,800.0,NULL),
(59,'Image/Banknotes/1000/2010/Signs/r59.png',-270.0,-240.0,288.0,160.0,NULL),
(60,'Image/Banknotes/1000/2010/Signs/r60.png',-90.0,0.0,108.0,800.0,NULL),
(61,'Image/Banknotes/1000/2010/Signs/r61_mask.png',-90.0,0.0,108.0,800.0,NULL),
(64,'Image/Banknotes/1000/2010/Signs/r64.png',-90.0,0.0,108.0,800.0,NULL),
(65,'Image/Banknotes/1000/2010/Signs/r65.png',-540.0,80.0,288.0,160.0,NULL),
(66,'Image/Banknotes/1000/2010/Signs/r66.png',-540.0,80.0,288.0,160.0,NULL),
(67,'Image/Banknotes/1000/2010/Signs/r67.png',630.0,240.0,288.0,160.0,0),
(69,'Image/Banknotes/1000/2010/Signs/r69_toucharea.png',-360.0,280.0,540.0,80.0,NULL),
(70,'Image/Banknotes/1000/2010/Signs/r70.png',-360.0,280.0,540.0,80.0,NULL);
INSERT INTO sign_res(sign_res_id,res_path,pos_x,pos_y,move_min_x,move_min_y,move_max_x,move_max_y) VALUES
(13,'Image/Banknotes/5000/2010/Signs/r13_mask.png',0.0,0.0,0.3,0.3,0.3,0.3),
(16,'Image/Banknotes/5000/2010/Signs/r16.png',-306.0,0.0,20.0,20.0,20.0,20.0),
(17,'Image/Banknotes/5000/2010/Signs/r17.png',-306.0,0.0,20.0,20.0,20.0,20.0),
(23,'Image/Banknotes/5000/2010/Signs/r23_mask.png',0.0,0.0,0.3,0.3,0.3,0.3),
(28,'Image/Banknotes/5000/2010/Signs/r28.png',216.0,0.0,0.0,20.0,0.0,20.0),
(29,'Image/Banknotes/5000/2010/Signs/r29.png',216.0,0.0,0.0,20.0,0.0,20.0),
(37,'Image/Banknotes/2000/2017/Signs/r37_mask.png',0.0,0.0,0.3,0.3,0.3,0.3),
(39,'Image/Banknotes/2000/2017/Signs/r39_mask.png',0.0,0.0,0.3,0.3,0.3,0.3),
(56,'Image/Banknotes/1000/2010/Signs/r56.png',180.0,0.0,20.0,20.0,20.0,20.0),
(57,'Image/Banknotes/1000/2010/Signs/r57.png',180.0,0.0,20.0,20.0,20.0,20.0),
(62,'Image/Banknotes/1000/2010/Signs/r62.png',-90.0,0.0,0.0,20.0,0.0,20.0),
(63,'Image/Banknotes/1000/2010/Signs/r63.png',-90.0,0.0,0.0,20.0,0.0,20.0);
INSERT INTO sign_res(sign_res_id,res_path,pos_x,pos_y,width,height,pivot_x,pivot_y) VALUES
(18,'Image/Banknotes/5000/2010/Signs/r18.png',-846.0,0.0,108.0,320.0,0.03,0.5),
(41,'Image/Banknotes/2000/2017/Signs/r41.png',0.0,-320.0,540.0,64.0,0.5,0.1),
(68,'Image/Banknotes/1000/2010/Signs/r68.png',-360.0,280.0,540.0,80.0,0.3,0.85);
