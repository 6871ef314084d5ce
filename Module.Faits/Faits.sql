-- Module.Faits database schema (SQL Server and SQLite both accept it).
create table [UserInfo] ([Unit] nvarchar(50), [Name] nvarchar(50), [Role] nvarchar(10), [ID] nvarchar(100), [PassWord] nvarchar(100));
create table [TestInfo] ([Unit] nvarchar(50), [TestNumber] nvarchar(10), [TestDataPath] nvarchar(260), [TestContent] int, [BeginTime] datetime, [EndTime] datetime);
create table [SystemInfo] ([RolePassWord] nvarchar(100), [NewVersion] nvarchar(20));
insert into [SystemInfo] ([RolePassWord], [NewVersion]) values ('', '1.0.0.0');
create table [ConvectiveProcess] ([DT] nvarchar(8), [Type] nvarchar(20), [BeginTime] nvarchar(20), [LastHours] int, [ConvectiveType] nvarchar(50), [RadarSites] nvarchar(200), [Area] nvarchar(200), [Systems] nvarchar(200), [Editor] nvarchar(50));
create table [Back_ConvectiveProcess] ([DT] nvarchar(8), [Type] nvarchar(20), [BeginTime] nvarchar(20), [LastHours] int, [ConvectiveType] nvarchar(50), [RadarSites] nvarchar(200), [Area] nvarchar(200), [Systems] nvarchar(200), [Editor] nvarchar(50));
create table [RainyProcess] ([DT] nvarchar(8), [Type] nvarchar(20), [nStations] int, [nRain0p1] int, [StaRain0p1] nvarchar(2000), [nRain10] int, [StaRain10] nvarchar(2000), [nRain25] int, [StaRain25] nvarchar(2000), [nRain50] int, [StaRain50] nvarchar(2000), [nRain100] int, [StaRain100] nvarchar(2000), [Area] nvarchar(200), [Systems] nvarchar(200), [Editor] nvarchar(50));
create table [Back_RainyProcess] ([DT] nvarchar(8), [Type] nvarchar(20), [nStations] int, [nRain0p1] int, [StaRain0p1] nvarchar(2000), [nRain10] int, [StaRain10] nvarchar(2000), [nRain25] int, [StaRain25] nvarchar(2000), [nRain50] int, [StaRain50] nvarchar(2000), [nRain100] int, [StaRain100] nvarchar(2000), [Area] nvarchar(200), [Systems] nvarchar(200), [Editor] nvarchar(50));
create table [DisasterProcess] ([DT] nvarchar(8), [Type] nvarchar(20), [nStations] int, [StationList] nvarchar(2000), [Area] nvarchar(200), [Systems] nvarchar(200), [Editor] nvarchar(50));
create table [Back_DisasterProcess] ([DT] nvarchar(8), [Type] nvarchar(20), [nStations] int, [StationList] nvarchar(2000), [Area] nvarchar(200), [Systems] nvarchar(200), [Editor] nvarchar(50));
create table [RadarSiteInfo] ([ID] nvarchar(10), [name] nvarchar(50));
create table [Answer] ([TestID] nvarchar(10), [Unit] nvarchar(50), [Name] nvarchar(50), [ID] nvarchar(20), [AnswerHistoryCase] image, [AnswerStrongConvection] image);
create table [SimulateAnswer] ([TestID] nvarchar(10), [Unit] nvarchar(50), [Name] nvarchar(50), [ID] nvarchar(20), [AnswerHistoryCase] image, [AnswerStrongConvection] image);
create table [Score] ([TestID] nvarchar(10), [Unit] nvarchar(50), [Name] nvarchar(50), [ID] nvarchar(20), [ScoreHistoryCase] float, [ScoreStrongConvection_F] float, [ScoreStrongConvection_R] float, [ScoreTheoryTest] float, [ScoreLiveAnswer] float, [ScoreTotal] float);
create table [SimulateScore] ([TestID] nvarchar(10), [Unit] nvarchar(50), [Name] nvarchar(50), [ID] nvarchar(20), [ScoreHistoryCase] float, [ScoreStrongConvection_F] float, [ScoreStrongConvection_R] float, [ScoreTheoryTest] float, [ScoreLiveAnswer] float, [ScoreTotal] float);
