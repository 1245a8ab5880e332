CREATE TABLE CONFIGURATION (ID INTEGER PRIMARY KEY, KEY TEXT, VALUE TEXT);
CREATE TABLE CURRENT_STATE (INPROGRESS INTEGER, RUN_STARTUP_SCRIPT INTEGER, CURRENT_MESSAGE_ID INTEGER);
CREATE TABLE EXERCISE (ID INTEGER PRIMARY KEY, TOTAL_STEPS INTEGER, DATE TEXT);
CREATE TABLE GLUCOSE (ID INTEGER PRIMARY KEY, GLUCOSE_LEVEL INTEGER, DATE TEXT, TIME TEXT);
CREATE TABLE GROUP_CONTROL (ID INTEGER PRIMARY KEY, ENTRY INTEGER);
CREATE TABLE MESSAGE (ID INTEGER PRIMARY KEY, GROUP_ID INTEGER, TEXT TEXT, SCRIPT TEXT);
CREATE TABLE MESSAGE_LINK (ID INTEGER PRIMARY KEY, PARENT INTEGER, CHILD INTEGER);

INSERT INTO CONFIGURATION (KEY, VALUE) VALUES ('PATIENT_NAME', 'Pat'), ('PHYSICIAN_NUMBER', '555-0100');
INSERT INTO CURRENT_STATE VALUES (0, 1, 0);

-- Groups (ID, Entry): 1 greeting, 2 main menu, 3 glucose, 4 readings fine, 5 steps, 6 goal reached,
-- 7 physician's number, 8 goodbye, 9 startup, 10 low readings, 11 goal missed, 12 continue.
INSERT INTO GROUP_CONTROL VALUES (1, 0), (2, 4), (3, 2), (4, 0), (5, 3), (6, 8), (7, 11), (8, 5), (9, 10), (10, 0), (11, 9), (12, 1);

INSERT INTO MESSAGE (ID, GROUP_ID, TEXT) VALUES
 (1, 9, 'Hello (PATIENT), I am your health coach. I will help you keep track of your glucose and your steps.'),
 (2, 1, 'Welcome, (PATIENT).'),
 (3, 12, 'Press Continue when you are ready.'),
 (4, 2, 'Enter a glucose reading'),
 (5, 2, 'Enter today''s steps'),
 (6, 2, 'Change my physician''s number'),
 (7, 2, 'Goodbye'),
 (8, 3, 'At what time did you take your reading?'),
 (9, 3, 'What was your glucose level?'),
 (10, 4, 'Your recent readings look fine.'),
 (11, 10, 'Some recent readings were low, at (TIMES). Please talk to your physician.'),
 (12, 5, 'How many steps did you take today, (PATIENT)?'),
 (13, 6, 'Well done, (PATIENT), you reached your goal of 10000 steps.'),
 (14, 11, 'Keep going, (PATIENT). Your goal is 10000 steps a day.'),
 (15, 7, 'Please enter your physician''s phone number.'),
 (16, 8, 'Goodbye, (PATIENT). See you tomorrow.');
UPDATE MESSAGE SET SCRIPT = '<speech>' || TEXT || '</speech>';

-- PARENT is a message, CHILD the group that follows it.
INSERT INTO MESSAGE_LINK (PARENT, CHILD) VALUES
 (1, 1), (2, 12), (3, 2), (4, 3), (5, 5), (6, 7), (7, 8), (8, 10), (9, 4), (10, 2), (11, 2), (13, 2), (14, 2), (15, 2);
