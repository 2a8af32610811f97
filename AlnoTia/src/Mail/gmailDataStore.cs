/*
 * Stores Google OAuth tokens in the database through dtMailToken, so the Google client library can
 * save and reload credentials through the IDataStore interface. Each call creates its own
 * DBConnection from the connection string given to the constructor, and closes and disposes it in
 * finally. Values are written as JSON with the library's Newtonsoft serializer and read back the
 * same way. All work runs synchronously, so every returned task is already complete.
 */
using System;
using Google.Apis.Json;

using DBLibrary.Connessione;
using DBLibrary.Dati;
using System.Threading.Tasks;
using Google.Apis.Util.Store;


namespace AlnoTia.Mail
{
  internal class gmailDataStore : IDataStore
  {
    private string _cstring = "";

    public gmailDataStore(string sconn)
    {
      _cstring = sconn;
    }

    public Task  StoreAsync<T>(string key, T value)
    {
      if (string.IsNullOrEmpty(key))
      {
        throw new ArgumentException("Key MUST have a value");
      }

      var conn = new DBConnection(_cstring);

      try
      {
        var serialized = NewtonsoftJsonSerializer.Instance.Serialize(value);
        // An empty serialization result is not written, and in that case the connection is never
        // opened.
        if (!string.IsNullOrEmpty(serialized))
        {
          conn.Open ();

          var mailToken = new dtMailToken (conn);
          mailToken.Save(key, serialized);
        }
      }
      catch (Exception e)
      {
        return Task.FromException(e);
      }
      finally
      {
        conn.Close ();
        conn.Dispose ();
      }

      // Task.Delay(0) returns a completed task, so a caller that awaits it continues at once.
      return Task.Delay(0);
    }

    public Task DeleteAsync<T>(string key)
    {
      var conn = new DBConnection(_cstring);

      try
      {
        if (!string.IsNullOrEmpty(key))
        {
          var mailToken = new dtMailToken (conn);
          mailToken.Delete(key);
        }
      }
      catch (Exception e)
      {
        return Task.FromException(e);
      }
      finally
      {
        conn.Close ();
        conn.Dispose ();
      }

      return Task.Delay(0);
    }

    public Task<T> GetAsync<T>(string key)
    {
      TaskCompletionSource<T> tcs = new TaskCompletionSource<T>();
      var conn = new DBConnection(_cstring);

      try
      {
        var mailToken = new dtMailToken (conn);
        var json = mailToken.Load(key);
      
        // A missing or empty entry completes the task with default(T), which is null for a token
        // class.
        if (string.IsNullOrEmpty(json))
          {
          tcs.SetResult(default(T));
          }
        else
        {
        tcs.SetResult(NewtonsoftJsonSerializer.Instance.Deserialize<T>(json));
        }
      }
      catch (Exception e)
      {
      // As in the other methods, a load failure faults the returned task, so the exception
      // reaches whoever awaits it.
      tcs.SetException(e);
      }
      finally
      {
        conn.Close ();
        conn.Dispose ();
      }
      return tcs.Task;
    }

    public Task ClearAsync()
    {
      var conn = new DBConnection(_cstring);

      try
      {
        var mailToken = new dtMailToken (conn);
        mailToken.DeleteAll();
      }
      catch (Exception e)
      {
        return Task.FromException(e);
      }
      finally
      {
        conn.Close ();
        conn.Dispose ();
      }

      return Task.Delay(0);
    }
  }
}
