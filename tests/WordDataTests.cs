/*
 * Loads the word, boss and elite JSON lists through JsonArray and checks their shape against the
 * limits the game reads them with. Each word column is read only up to a length stored in the row
 * whose index matches that column. Every word must be lowercase letters, and the boss and elite
 * lists must have fixed counts and sizes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Checks the shipped word data against the rules WordGenerator's loops rest on: a null inside
    /// a list's length makes them crash.
    /// </summary>
    public class WordDataTests
    {
        /// <summary>
        /// Names must match JSonWord field names, and a column's position here is also the row
        /// holding its listLength.
        /// </summary>
        static readonly string[] Columns =
        {
            "spelling1", "spelling2", "spelling3", "spelling4", "spelling5", "spelling6", "spelling7", "spelling8",
            "syllabus1", "syllabus2", "syllabus3", "syllabus4", "syllabus5", "syllabus6", "syllabus7", "syllabus8",
            "syllabus9", "projectile1"
        };

        /// <summary>
        /// Accepts only one or more letters a to z, so empty strings, spaces, digits and capitals
        /// fail.
        /// </summary>
        static readonly Regex Lowercase = new Regex("^[a-z]+$");

        static JSonWord[] LoadWords()
        {
            return JsonArray<JSonWord>.GetJsonArray("JsonData/WordList");
        }

        static string Cell(JSonWord row, int column)
        {
            // Reads the field by name through reflection, so a name missing from JSonWord gives a
            // null FieldInfo and throws.
            return (string)typeof(JSonWord).GetField(Columns[column]).GetValue(row);
        }

        /// <summary>Words of one column, read the way GetRandomWord does: entries 0 to listLength-1.</summary>
        static List<string> Column(JSonWord[] rows, int column)
        {
            // The length comes from the row with the column's index; for column 2 (spelling3),
            // rows[2].listLength sets how many rows from row 0 are read.
            return Enumerable.Range(0, rows[column].listLength).Select(i => Cell(rows[i], column)).ToList();
        }

        [Fact]
        public void WordListColumnsAreFilledWithinTheirLengths()
        {
            var rows = LoadWords();
            // Each column needs its own row to carry its length, so there must be at least 18
            // rows.
            Assert.True(rows.Length >= Columns.Length, "fewer rows than columns");
            for (int column = 0; column < Columns.Length; column++)
            {
                int length = rows[column].listLength;
                // Keeps the length at most the row count, so Column never indexes past the array.
                Assert.True(length > 0 && length <= rows.Length, Columns[column] + " listLength " + length);
                foreach (var word in Column(rows, column))
                {
                    Assert.True(word != null && Lowercase.IsMatch(word), Columns[column] + " has bad entry '" + word + "'");
                }
            }
            // GetShortWord reads entries 0 to 14 of columns 0 to 10.
            for (int column = 0; column <= 10; column++)
            {
                for (int i = 0; i < 15; i++)
                {
                    // Checks only for null or empty here, apart from the lowercase rule above,
                    // because these first 15 rows are read regardless of listLength.
                    Assert.False(string.IsNullOrEmpty(Cell(rows[i], column)), Columns[column] + " row " + i + " is empty");
                }
            }
        }

        [Fact]
        public void BossAndEliteListsHaveTheExpectedShape()
        {
            var boss = JsonArray<string[][]>.GetJsonArray("JsonData/BossList");
            // Expects 10 stages of 6 sentences, each sentence holding 4 to 9 lowercase words.
            Assert.Equal(10, boss.Length);
            foreach (var stage in boss)
            {
                Assert.Equal(6, stage.Length);
                foreach (var sentence in stage)
                {
                    Assert.InRange(sentence.Length, 4, 9);
                    Assert.All(sentence, w => Assert.Matches(Lowercase, w));
                }
            }

            var elite = JsonArray<string[]>.GetJsonArray("JsonData/EliteList");
            Assert.NotEmpty(elite);
            foreach (var set in elite)
            {
                // Each elite set holds 2 or 3 lowercase words.
                Assert.InRange(set.Length, 2, 3);
                Assert.All(set, w => Assert.Matches(Lowercase, w));
            }
        }
    }
}
