/*
 * Wraps one CSRedis connection so that key, counter, expiry and hash commands from many threads
 * run one at a time. Every command takes syncRdsObj before touching mRedisClient, and the
 * connection is rebuilt by ReInit from the stored host, port and password. The constructor and
 * ReInit log connection errors instead of throwing, so the object can exist with no live client.
 * CheckKeyExists, CreateKey and the hash helpers catch errors and report false, while the counter,
 * expiry and delete helpers let exceptions reach the caller.
 */
using System;
using System.Net;
using System.Net.Sockets;
using CSRedis;
using ValreRen.Log;

namespace PlatformCommon
{
    public class ClientAccessRedis
    {
        /// <summary>
        /// Stays null if the constructor's connection attempt fails, so later commands fail until a
        /// ReInit succeeds.
        /// </summary>
        private RedisClient mRedisClient;

        private string mHost = "203.0.113.10";
        private int mPort = 6379;
        /// <summary>
        /// Set only by the constructor; ReInit uses its password argument without storing it, so
        /// the reconnect in CheckKeyExists re-authenticates with the constructor's password.
        /// </summary>
        private string mPasswd = "";

        //cache client sync lock
        public object syncRdsObj = new object();

        /// <summary>
        /// An empty host keeps the default host and port and also ignores the port argument. Only
        /// the first address returned by DNS is dialed, and AUTH is sent only when a non-empty
        /// password is given.
        /// </summary>
        public ClientAccessRedis(string host, int port = 6379, string password = "")
        {
            try
            {
                if (host != "")
                {
                    mHost = host;
                    mPort = port;
                }
                mRedisClient = new RedisClient(new IPEndPoint(Dns.GetHostAddresses(mHost)[0], mPort));
                if (password != "")
                {
                    mPasswd = password;
                    mRedisClient.Auth(mPasswd);
                }
            }
            catch (Exception e)
            {
                LogThread.Instance.ErrorFormat("[ClientAccessRedis] ClientAccessRedis() exception: " + e.ToString());
            }
        }

        /// <summary>
        /// Follows the same host and port rules as the constructor; a non-empty host replaces the
        /// stored host and port used by later reconnects.
        /// </summary>
        public void ReInit(string host, int port = 6379, string password="")
        {
            try
            {
                if (mRedisClient != null)
                {
                    mRedisClient.Dispose();
                }
                if (host != "")
                {
                    mHost = host;
                    mPort = port;
                }
                mRedisClient = new RedisClient(new IPEndPoint(Dns.GetHostAddresses(mHost)[0], mPort));
                if (password != "")
                {
                    mRedisClient.Auth(password);
                }
            }
            catch (Exception e)
            {
                LogThread.Instance.ErrorFormat("[ClientAccessRedis] ReInit() exception: " + e.ToString());
            }
        }

        public bool CheckKeyExists(string key)
        {
            bool bRet = false;
            // The lock is held across the command and any reconnect, so no other thread can issue
            // a command while the client is being rebuilt.
            lock (syncRdsObj)
            {
                try
                {
                    bRet = mRedisClient.Exists(key);
                }
                catch (Exception e)
                {
                    LogThread.Instance.ErrorFormat("[ClientAccessRedis] CheckKeyExists() {0} exception: " + e.ToString(), key);

                    // Any failure, not only a dropped connection, triggers a reconnect; this call
                    // still returns false.
                    ReInit(mHost, mPort, mPasswd);
                }
            }
            return bRet;
        }

        public bool CreateKey(string key, Object value)
        {
            // Returns true both when the key was created and when it already existed; returns
            // false only when Redis threw.
            bool bRet = true;
            lock (syncRdsObj)
            {
                try
                {
                    // Exists and Set run under one lock, so other callers of this instance cannot
                    // slip a Set between them, and an existing value is never overwritten.
                    if (!mRedisClient.Exists(key))
                    {
                        mRedisClient.Set(key, value);
                    }
                }
                catch (Exception e)
                {
                    LogThread.Instance.ErrorFormat("[ClientAccessRedis] CreateKey() {0} exception: " + e.ToString(), key);
                    bRet = false;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Redis INCR treats a missing key as 0, so the first call on a new key stores and returns
        /// 1 in nRet. Errors are not caught and reach the caller.
        /// </summary>
        public bool IncrKey(string key, ref long nRet)
        {
            bool bRet = false;
            lock (syncRdsObj)
            {
                nRet = mRedisClient.Incr(key);
                bRet = true;
            }
            return bRet;
        }

        public bool SetKeyExpireTime(string key, int sec)
        {
            bool bRet = false;
            lock (syncRdsObj)
            {   
                // EXPIRE is sent only for an existing key, so a missing key yields false.
                if (mRedisClient.Exists(key))
                {
                    bRet = mRedisClient.Expire(key, sec);
                }
            }
            return bRet;
        }

        public bool AddKey(string key, long step)
        {
            bool bRet = false;
            lock (syncRdsObj)
            {
                // The new value from INCRBY is discarded; step may be negative to lower the
                // counter.
                mRedisClient.IncrBy(key, step);
                bRet = true;
            }
            return bRet;
        }

        public bool PersistKey(string key)
        {
            bool bRet = false;
            lock (syncRdsObj)
            {
                // Redis PERSIST removes the key's time to live; false means the key is missing or
                // had no expiry.
                bRet = mRedisClient.Persist(key);
            }
            return bRet;
        }

        public bool DelKey(string key)
        {
            bool bRet = false;
            lock (syncRdsObj)
            {
                // True only when exactly one key was removed, so a missing key returns false.
                if(mRedisClient.Del(key) == 1)
                {
                  bRet = true;
                }
            }
            return bRet;
        }

        public bool DelKeysWithPattern(string pattern)
        {
            bool bRet = false;
            lock (syncRdsObj)
            {
                string[] keys = mRedisClient.Keys(pattern);
                // DEL with no keys is a Redis error, so an empty match skips it and the method
                // still returns true.
                if (keys.Length > 0)
                {
                    mRedisClient.Del(keys);
                }

                bRet = true;
            }
            return bRet;
        }

        public void ClearRedisCache(string roomName)
        {
            // Everything that starts with the room prefix matches: roomName "A1" gives "room:A1*",
            // which also deletes the keys of room "A10".
            string pattern = "room:" + roomName + "*";
            try
            {
                DelKeysWithPattern(pattern);
            }
            catch (Exception e)
            {
                LogThread.Instance.ErrorFormat("[RoomService] Close() key:{0} exception: " + e.ToString(), pattern);
            }
        }

        //Below operations for hash key op
        public bool SetUserHashInfo(string key, string field, object v)
        {
            bool bRet = false;
            try
            {
                lock (syncRdsObj)
                {
                    // Redis HSET reports whether the field was new, so overwriting an existing
                    // field returns false even though the value was stored.
                    bRet = mRedisClient.HSet(key, field, v);
                }
            }
            catch (Exception e)
            {
                LogThread.Instance.ErrorFormat("[RoomService] SetUserHashInfo() key:{0} exception: " + e.ToString(), key);
            }
            return bRet;
        }
        public bool GetUserHashInfo(string key, string field, ref string v)
        {
            bool bRet = false;
            try
            {
                lock (syncRdsObj)
                {
                    v = mRedisClient.HGet(key, field);
                    // True means HGET ran without error, not that the field exists; callers must
                    // inspect v.
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                LogThread.Instance.ErrorFormat("[RoomService] GetUserHashInfo() key:{0} exception: " + e.ToString(), key);
            }
            return bRet;
        }

    }

}
