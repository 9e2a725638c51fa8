/*
 * Computes past local timestamps and uses them as cutoffs for two stored procedures, one deleting
 * auth tokens and one archiving news articles. Each database method reads the "connectionString"
 * app setting, builds a cutoff with a time helper, runs its procedure, and closes the connection
 * if it opened. The time helpers publish any exception and return the current time instead.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using BRIRERA.ExceptionManagement;
using System.Configuration;

namespace PriveRia
{
    public class ArchiveContent
    {
        public static DateTime GetNDaysEarlier(int PeriodInDays)
        {
            try
            {
                DateTime presentDate = DateTime.Now;
                // The four-argument TimeSpan constructor takes days first, so 14 gives 14 days; a
                // negative value yields a future time.
                TimeSpan t = new TimeSpan(PeriodInDays, 0, 0, 0);
                DateTime targetDate = presentDate.Subtract(t);
                return targetDate;
            }
            catch (Exception ebcore_raw)
            {
                // Subtract throws when the result would fall below DateTime.MinValue; the fallback
                // means the caller receives "now" as its cutoff.
                ExceptionManager.Publish(ebcore_raw);
                return DateTime.Now;
            }
        }

        public static DateTime GetNHoursEarlier(int PeriodInHours)
        {
            try
            {
                DateTime presentDate = DateTime.Now;
                // Hours above 23 roll into days, so 25 becomes 1 day 1 hour.
                TimeSpan t = new TimeSpan(PeriodInHours, 0, 0);
                DateTime targetDate = presentDate.Subtract(t);
                return targetDate;
            }
            catch (Exception ebcore_raw)
            {
                ExceptionManager.Publish(ebcore_raw);
                return DateTime.Now;
            }
        }

        public static DateTime GetNSecondsEarlier(int PeriodInSeconds)
        {
            try
            {
                DateTime presentDate = DateTime.Now;
                // Seconds roll into minutes, so 90 becomes 1 minute 30 seconds.
                TimeSpan t = new TimeSpan(0, 0,PeriodInSeconds);
                DateTime targetDate = presentDate.Subtract(t);
                return targetDate;
            }
            catch (Exception ebcore_raw)
            {
                ExceptionManager.Publish(ebcore_raw);
                return DateTime.Now;
            }
        }

        public static void DeleteAuthTokens()
        {
            SqlConnection sqlCON = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
            SqlCommand cmd = new SqlCommand("DeleteAuthTokens", sqlCON);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter paramSN = new SqlParameter("@TargetDateTime", SqlDbType.DateTime);
            // The cutoff handed to the procedure is one hour before the current local time.
            paramSN.Value = ArchiveContent.GetNHoursEarlier(1);
            cmd.Parameters.Add(paramSN);
            try
            {
                sqlCON.Open();
                // Any exception from opening or executing is caught and discarded, so the caller
                // gets no sign of failure.
                cmd.ExecuteNonQuery();
            }
            catch
            {
            }
            finally
            {
                // The connection is closed only if Open succeeded.
                if (sqlCON.State == ConnectionState.Open)
                {
                    sqlCON.Close();
                }
            }
        }
        public static void ArchiveNewsArticles()
        {
            SqlConnection sqlCON = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
            SqlCommand cmd = new SqlCommand("ArchiveNewsArticles", sqlCON);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter paramSN = new SqlParameter("@ArchiveTargetDate", SqlDbType.DateTime);
            // The cutoff is 14 days before the current local time.
            paramSN.Value = ArchiveContent.GetNDaysEarlier(14);
            cmd.Parameters.Add(paramSN);
            try
            {
                sqlCON.Open();
                cmd.ExecuteNonQuery();
            }
            catch
            {
            }
            finally
            {
                if (sqlCON.State == ConnectionState.Open)
                {
                    sqlCON.Close();
                }
            }
        }        
    }
}
