/*
 * Exercises each table adapter against a fresh SQLite database that Folder builds in a temporary
 * current directory, checking what inserts, lookups, updates and deletes return and what the
 * seeded rows hold. Each test opens its own Folder, so rows from one test never reach another. The
 * last test also opens a Folder with no database, to see how the adapters answer when no table
 * exists. Folder.Rows casts a returned DataTable's rows to the typed row class so their fields can
 * be compared.
 */
using System;
using System.Linq;
using DataAccess.DataRows;
using DataAccess.TableAdapters;
using Xunit;

public class DataAccessTests
{
    [Fact]
    public void SettingsAreInsertedReadUpdatedAndDeletedByKeyAndByID()
    {
        using (new Folder())
        {
            ConfigurationTableAdapter settings = new ConfigurationTableAdapter();
            Assert.True(settings.InsertConfiguration("GOAL", "10000"));
            var goal = settings.FillByKey("GOAL");
            // The ID 3 holds only because the seeded database already has two configuration rows,
            // the PHYSICIAN_NUMBER and PATIENT_NAME ones used below; ItemArray gives ID, key and
            // value in column order.
            Assert.Equal(new object[] { 3, "GOAL", "10000" }, goal.ItemArray);
            Assert.Equal("10000", settings.FillByID(goal.ID).Value);

            Assert.True(settings.UpdateConfigurationByKey("GOAL", "12000"));
            Assert.Equal("12000", settings.FillByKey("GOAL").Value);
            // Updating by ID can change the key as well as the value, so afterwards the row is
            // found under TARGET and no longer under GOAL.
            Assert.True(settings.UpdateConfigurationById(goal.ID, "TARGET", "8000"));
            Assert.Null(settings.FillByKey("GOAL"));
            Assert.Equal("8000", settings.FillByKey("TARGET").Value);

            Assert.True(settings.DeleteConfigurationByKey("TARGET"));
            // Deleting by key removes the same row the ID names, so a lookup by that ID now gives
            // null rather than an empty row.
            Assert.Null(settings.FillByID(goal.ID));
            int physician = settings.FillByKey("PHYSICIAN_NUMBER").ID;
            Assert.True(settings.DeleteConfigurationById(physician));
            // With the GOAL row gone and the seeded physician row deleted by its ID, only the
            // seeded patient row remains.
            Assert.Equal(new[] { "PATIENT_NAME" }, Folder.Rows<ConfigurationDataRow>(settings.FillByAll()).Select(s => s.Key));
        }
    }

    [Fact]
    public void SavedStateIsReplacedByEachInsert()
    {
        using (new Folder())
        {
            CurrentStateTableAdapter state = new CurrentStateTableAdapter();
            Assert.True(state.InsertCurrentState(1, 0, 7));
            // A second insert does not add a row: the table keeps one state row holding the latest
            // values, as the count below confirms.
            Assert.True(state.InsertCurrentState(0, 1, 9));
            var row = state.FillByAll();
            Assert.Equal(new[] { 0, 1, 9 }, new[] { row.InProgress, row.RunStartupScript, row.CurrentMessageID });
            // SQLite returns COUNT(*) as a 64-bit integer, hence the long literal.
            Assert.Equal(1L, Folder.Scalar("SELECT COUNT(*) FROM CURRENT_STATE"));
        }
    }

    [Fact]
    public void StepCountsAreStoredUnderTodaysDate()
    {
        using (new Folder())
        {
            ExerciseTableAdapter exercise = new ExerciseTableAdapter();
            Assert.True(exercise.InsertExercise(4321));
            Assert.True(exercise.InsertExercise(12000));
            // The date comes from SQLite's own date('now') rather than DateTime, so it is in the
            // same form as the dates on the stored rows.
            string today = (string)Folder.Scalar("SELECT date('now')");
            Assert.Equal(new[] { 4321, 12000 }, Folder.Rows<ExerciseDataRow>(exercise.FillByDate(today)).Select(e => e.TotalSteps));
            // A date with no rows gives an empty table, not null; null is what a missing table
            // gives, as the last test shows.
            Assert.Equal(0, exercise.FillByDate("2000-01-31").Rows.Count);
            Assert.Equal(today, exercise.FillByID(2).Date);
            Assert.Equal(2, exercise.FillByAll().Rows.Count);
        }
    }

    [Fact]
    public void GlucoseReadingsKeepTheirDateAndTheTimeInSQLiteForm()
    {
        using (new Folder())
        {
            GlucoseTableAdapter glucose = new GlucoseTableAdapter();
            Assert.True(glucose.InsertGlucose(85, "2026-12-05", "09:07"));
            Assert.True(glucose.InsertGlucose(130, "2026-12-06", "18:30"));
            var first = Folder.Rows<GlucoseDataRow>(glucose.FillByDate("2026-12-05")).Single();
            // The time goes in as hours and minutes and comes back with seconds added, so 09:07 is
            // read as 09:07:00.
            Assert.Equal(new object[] { 85, "2026-12-05", "09:07:00" }, new object[] { first.GlucoseLevel, first.Date, first.Time });
            Assert.Equal(130, glucose.FillByID(2).GlucoseLevel);
            Assert.Equal(new[] { "09:07:00", "18:30:00" }, Folder.Rows<GlucoseDataRow>(glucose.FillByAll()).Select(g => g.Time));
        }
    }

    [Fact]
    public void DialogueIsReadByGroupMessageAndLink()
    {
        using (new Folder())
        {
            GroupControlTableAdapter groups = new GroupControlTableAdapter();
            // These counts and IDs come from the seeded dialogue data, so any change to
            // TalkingHeadDatabase.sql changes what these asserts expect.
            Assert.Equal(12, groups.FillByAll().Rows.Count);
            Assert.Equal(4, groups.FillByID(2).Entry);
            Assert.Equal(new[] { 9 }, Folder.Rows<GroupControlDataRow>(groups.FillByEntry(10)).Select(g => g.ID));

            MessageTableAdapter messages = new MessageTableAdapter();
            Assert.Equal(16, messages.FillByAll().Rows.Count);
            Assert.Equal("<speech>What was your glucose level?</speech>", messages.FillByID(9).Script);
            Assert.Equal(new[] { 4, 5, 6, 7 }, Folder.Rows<MessageDataRow>(messages.FillByGroupID(2)).Select(m => m.ID));

            MessageLinkTableAdapter links = new MessageLinkTableAdapter();
            Assert.Equal(14, links.FillByAll().Rows.Count);
            // FillByParent gives a single row, while FillByChild gives every link into child 2,
            // here six parents.
            Assert.Equal(4, links.FillByParent(9).Child);
            Assert.Equal(new[] { 3, 10, 11, 13, 14, 15 }, Folder.Rows<MessageLinkDataRow>(links.FillByChild(2)).Select(l => l.Parent));
        }
    }

    [Fact]
    public void MissingTablesGiveNullAndUnmatchedChangesThrow()
    {
        // With withDatabase false the temporary folder holds no database, so each Fill method
        // finds no table and returns null.
        using (new Folder(withDatabase: false))
        {
            Assert.Null(new ConfigurationTableAdapter().FillByAll());
            Assert.Null(new CurrentStateTableAdapter().FillByAll());
            Assert.Null(new ExerciseTableAdapter().FillByAll());
            Assert.Null(new GlucoseTableAdapter().FillByDate("2026-12-05"));
            Assert.Null(new GroupControlTableAdapter().FillByEntry(10));
            Assert.Null(new MessageTableAdapter().FillByGroupID(1));
            Assert.Null(new MessageLinkTableAdapter().FillByChild(2));
        }
        using (new Folder())
        {
            ConfigurationTableAdapter settings = new ConfigurationTableAdapter();
            // Lookups for rows that do not exist also give null, but updates and deletes that
            // match no row throw; Assert.Throws passes only for exactly System.Exception, not a
            // subclass.
            Assert.Null(settings.FillByKey("NONE"));
            Assert.Null(new MessageLinkTableAdapter().FillByParent(16));
            Assert.Null(new GlucoseTableAdapter().FillByID(1));
            Assert.Null(new MessageTableAdapter().FillByID(99));
            Assert.Null(new GroupControlTableAdapter().FillByID(99));
            Assert.Throws<Exception>(() => settings.UpdateConfigurationByKey("NONE", "1"));
            Assert.Throws<Exception>(() => settings.UpdateConfigurationById(99, "NONE", "1"));
            Assert.Throws<Exception>(() => settings.DeleteConfigurationByKey("NONE"));
            Assert.Throws<Exception>(() => settings.DeleteConfigurationById(99));
        }
    }
}
