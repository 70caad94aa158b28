/*
 * WCF contract for patching: a reachability ping, per-file MD5 entries, a file's length, and
 * reading a file's byte range by offset and length.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace PatchServer
{
    [ServiceContract]
    public interface IPatchWCF
    {

        [OperationContract]
        bool Ping();

        [OperationContract]
        List<MD5Tool.MD5FileInfo> GetMD5FileInfoList();

        [OperationContract]
        int GetFileLength(string filename);

        [OperationContract]
        byte[] DownLoad(string filename, Int32 offset, Int32 length);
    }
}
