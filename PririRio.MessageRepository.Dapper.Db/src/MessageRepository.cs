/*
 * Stores messages and a delivery queue in SQL Server through Dapper, opening a new connection for
 * each call. A message row is created first and its body is written as numbered fragments. Queue
 * entries are inserted with StateId 0, and CompleteMessage then records part count and size and
 * moves those entries to StateId 1, the only state Dequeue claims. Dequeue claims up to a
 * requested number of entries under a fresh batch id in one transaction, sets StateId 2 and
 * returns them joined with their message rows. Consumers then call CompleteEntry (StateId 3),
 * RollbackEntry (back to 1 for another try) or FaultEntry (StateId 4); failures are logged and
 * rethrown everywhere except in Dequeue, which logs and returns null.
 */
using Dapper;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.MessageRepository.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Data;
using System.Transactions;

namespace PririRio.MessageRepository.Db
{
    /// <summary>
    /// Holds no connection or transaction between calls; the only state is the logger and the
    /// configuration, so every method stands alone apart from the ordering of StateId values that
    /// the SQL statements keep.
    /// </summary>
    public class MessageRepository : IMessageRepository
    {
        /// <summary>
        /// Neither argument is checked for null; a missing configuration or logger surfaces only
        /// when a method first reads the connection string or logs.
        /// </summary>
        public MessageRepository(ILogger logger, IDbMessageRepositoryConfiguration configuration)
        {
            Logger = logger;
            Configuration = configuration;
        }

        /// <summary>
        /// Settable, so a logger replaced later is used by every call that follows.
        /// </summary>
        public ILogger Logger
        {
            get;
            set;
        }

        /// <summary>
        /// ConnectionString is read at the start of each call, so a changed configuration takes
        /// effect on the next call.
        /// </summary>
        public IDbMessageRepositoryConfiguration Configuration
        {
            get;
            set;
        }

        /// <summary>
        /// Inserts the message header and returns its new identity by running scope_identity in the
        /// same batch, cast to bigint so Dapper maps it to long. CreateTime is set by the server in
        /// UTC, while receiveTime is stored exactly as passed. Single throws if the batch returns
        /// no row.
        /// </summary>
        public long CreateMessage(string correlationId, string messageVersion, string action, DateTime receiveTime, string receiveAddress)
        {
            using (IDbConnection connection = new SqlConnection(Configuration.ConnectionString))
            {
                try
                {
                    connection.Open();
                    var messageId = 0L;
                    string insertStatement = @"insert Message
(CorrelationId
,MessageVersion
,Action
,ReceiveTime
,ReceiveAddress
,CreateTime)
values
(@correlationId
,@messageVersion
,@action
,@receiveTime
,@receiveAddress
,sysutcdatetime()); select cast(scope_identity() as bigint)";

                    messageId = connection.Query<long>(insertStatement,
                        new
                        {
                            correlationId = correlationId,
                            messageVersion = messageVersion,
                            action = action,
                            receiveTime = receiveTime,
                            receiveAddress = receiveAddress
                        }).Single();

                    return messageId;
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Stores one body part and returns the fragment's new identity. Only the first size bytes
        /// of body are kept, so a buffer larger than the data may be passed: a 4096-byte buffer
        /// with size 1000 stores 1000 bytes and Size 1000.
        /// </summary>
        public long CreateMessageFragment(long messageId, int partIndex, byte[] body, int size)
        {
            using (IDbConnection connection = new SqlConnection(Configuration.ConnectionString))
            {
                try
                {
                    connection.Open();
                    string insertStatement = @"insert MessageFragment
(MessageId
,PartIndex
,Body
,Size)
values
(@messageId
,@partIndex
,@bodyPrmt
,@sizePrmt); select cast(scope_identity() as bigint)";

                    // BlockCopy throws when size exceeds body.Length; size 0 stores an empty
                    // array.
                    byte[] messageSlice = new byte[size];
                    Buffer.BlockCopy(body, 0, messageSlice, 0, size);

                    return connection.Query<long>(insertStatement, 
                                new 
                                { 
                                    messageId = messageId, 
                                    partIndex = partIndex, 
                                    bodyPrmt = messageSlice, 
                                    sizePrmt = size 
                                }).Single();
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Inserts a queue entry for an existing message and returns its identity. The entry starts
        /// at StateId 0 with both attempt counters at 0, so Dequeue ignores it until
        /// CompleteMessage moves it to StateId 1.
        /// </summary>
        public long EnqueueEntry(long messageId, byte[] routingHeaderByteArray, int priority, bool orderedDelivery, string receiverMachineName, int receiverProcessId, int receiverAppDomainId, long? validityDurationSecs, long deliveryAttemptIntervalSecs, int maxDeliveryAttemptCount, bool isResponse)
        {
            using (IDbConnection connection = new SqlConnection(Configuration.ConnectionString))
            {
                try
                {
                    connection.Open();

                    // insert queue entry
                    var queueEntryId = 0L;
                    // ExpirationTime is the enqueue time plus the validity in seconds, so 3600
                    // expires the entry one hour after it was stored. A NULL validity makes
                    // dateadd yield NULL, which Dequeue treats as never expiring. The cast to int
                    // means values outside the int range make the insert fail.
                    string insertStatement = @"insert QueueEntry
(MessageId
,RoutingHeader
,Priority
,OrderedDelivery
,ReceiverMachineName
,ReceiverProcessId
,ReceiverAppDomainId
,EnqueueTime
,ExpirationTime
,StateId
,DequeueAttemptCount
,DeliveryAttemptCount
,DeliveryAttemptIntervalSecs
,MaxDeliveryAttemptCount
,IsResponse)
values
(@messageId
,@routingHeader
,@priority
,@orderedDelivery
,@receiverMachineName
,@receiverProcessId
,@receiverAppDomainId
,sysutcdatetime()
,dateadd(second, cast(@messageValidityDurationSecs as int), sysutcdatetime()) 
,0
,0
,0
,@deliveryAttemptIntervalSecs
,@maxDeliveryAttemptCount
,@isResponse); select cast(scope_identity() as bigint)";

                    object validityDurationSecsDbValueObject;

                    // A missing duration is sent as SQL NULL rather than a number, which gives the
                    // NULL expiration described above.
                    if (validityDurationSecs != null && validityDurationSecs.HasValue)
                    {
                        validityDurationSecsDbValueObject = validityDurationSecs.Value;
                    }
                    else
                    {
                        validityDurationSecsDbValueObject = DBNull.Value;
                    }

                    queueEntryId = connection.Query<long>(insertStatement,
                                new 
                                { 
                                    messageId = messageId, 
                                    routingHeader = routingHeaderByteArray, 
                                    priority = priority, 
                                    orderedDelivery = orderedDelivery, 
                                    receiverMachineName = receiverMachineName, 
                                    receiverProcessId = receiverProcessId, 
                                    receiverAppDomainId = receiverAppDomainId,
                                    messageValidityDurationSecs = validityDurationSecsDbValueObject, 
                                    deliveryAttemptIntervalSecs = deliveryAttemptIntervalSecs,
                                    maxDeliveryAttemptCount = maxDeliveryAttemptCount,
                                    isResponse = isResponse
                                }).Single();

                    return queueEntryId;

                }
                catch (Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Finishes a message after all fragments are written: records the part count and total
        /// size, then releases its queue entries for dequeueing.
        /// </summary>
        public void CompleteMessage(long messageId, int partCount, int size)
        {
            using (IDbConnection connection = new SqlConnection(Configuration.ConnectionString))
            {
                try
                {
                    connection.Open();
                    // SqlClient enlists an opened connection in an ambient TransactionScope unless
                    // the connection string turns that off, so both updates can commit together
                    // with the caller's other work; the debug line records which transaction was
                    // current.
                    Logger.Log(MethodBase.GetCurrentMethod(), LogLevelEnum.Debug, Transaction.Current);
                    // Only entries still at StateId 0 move to 1, so calling this again leaves
                    // entries that are already claimed, completed or faulted untouched.
                    string updateStatement = @"update Message with (updlock)
set PartCount = @partCount
    ,Size      = @sizePrmt
where Id = @messageId;

update QueueEntry with (updlock)
set StateId = 1
where MessageId = @messageId
  and StateId   = 0 ";
                    

                    connection.Execute(updateStatement,
                                new
                                {
                                    partCount = partCount,
                                    sizePrmt = size,
                                    messageId = messageId
                                });

                }
                catch (Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads one fragment body with a nolock read. No matching row returns null; a row with a
        /// NULL body logs an error and also returns null, so callers can't tell the two cases
        /// apart. If several rows match, the last one read is returned.
        /// </summary>
        public byte[] GetMessageFragment(long messageId, int partIndex)
        {
            using (IDbConnection connection = new SqlConnection(Configuration.ConnectionString))
            {
                try
                {
                    connection.Open();
                    string selectStatement = @"select m.Body
from MessageFragment m with (nolock)
where m.MessageId = @messageId
  and m.PartIndex = @partIndex; ";

                    byte[] result = null;

                    var results = connection.Query<byte[]>(selectStatement, new { messageId = messageId, partIndex = partIndex });
                    foreach (byte[] messageSliceBytes in results)
                    {
                        if (messageSliceBytes == null)
                        {
                            Logger.LogError(MethodBase.GetCurrentMethod(), "MessageFragment could not be read. MessageId: {0}; PartIndex: {1}.", new string[] { messageId.ToString(), partIndex.ToString() });
                            return null;
                        }
                        result = messageSliceBytes;
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs Dequeue on the thread pool. The catch covers only scheduling the task; Dequeue
        /// reports most failures by returning null, but an error while opening the connection or
        /// starting the transaction faults the returned task instead.
        /// </summary>
        public Task<DequeueResult> StartDequeueEnties(int maxEntryCount, string machineName, int processId, int appDomainId, string processorId)
        {
            try
            {
                return Task.Factory.StartNew(() =>
                {
                    return Dequeue(maxEntryCount, machineName, processId, appDomainId, processorId);
                });
            }
            catch (Exception ex)
            {
                Logger.Log(MethodBase.GetCurrentMethod(), ex);
                throw;
            }
        }

        /// <summary>
        /// Claims and returns up to maxEntryCount ready entries. Null is returned both when nothing
        /// is available and when the claim failed, after logging.
        /// </summary>
        public DequeueResult Dequeue(int maxEntryCount, string machineName, int processId, int appDomainId, string processorId)
        {
            // Each call tags the rows it claims with a new batch id, so the select in the same
            // batch finds exactly those rows and no other caller's.
            var batchId = Guid.NewGuid();
            var deqResult = 0;
            var queueEntries = new List<QueueEntry>();

            // Disposed manually in the finally below rather than by a using block, because the
            // transaction shares its lifetime.
            SqlConnection connection = new SqlConnection(Configuration.ConnectionString);
            // readpast skips rows locked by a concurrent dequeue, so parallel callers neither wait
            // on nor claim the same rows. An entry qualifies at StateId 1 with no batch, attempts
            // left and not expired; a response entry also has to name this machine, process and
            // app domain. update top picks rows in no defined order, so priority orders only the
            // returned list, highest first, then by Id.
            string dequeueStatement = @"update top(@count) q with (updlock, rowlock, readpast)
set q.StateId = 2
    ,q.MachineName =  @machineName
    ,q.ProcessId = @processId
    ,q.ProcessorId = @processorId
    ,q.BatchId = @batchId
    ,q.DequeueTime = sysutcdatetime()
    ,q.DequeueAttemptCount = q.DequeueAttemptCount + 1
from QueueEntry q
where q.StateId = 1
  and q.BatchId is null
  and q.DeliveryAttemptCount < q.MaxDeliveryAttemptCount
  and (q.ExpirationTime is null
    or q.ExpirationTime > sysutcdatetime())
and ((q.IsResponse = 0)
  or (q.IsResponse = 1
  and q.ReceiverMachineName = @machineName
  and q.ReceiverProcessId = @processId
  and q.ReceiverAppDomainId = @appDomainId)); 

select q.Id
      ,q.MessageId
      ,q.ExpirationTime
      ,q.StateId
      ,q.RoutingHeader
      ,q.Priority
      ,q.OrderedDelivery
      ,q.EnqueueTime
      ,q.ReceiverMachineName
      ,q.ReceiverProcessId
      ,q.ReceiverAppDomainId
      ,q.MachineName
      ,q.ProcessId
      ,q.ProcessorId
      ,q.BatchId
      ,q.DequeueTime
      ,q.DequeueAttemptCount
      ,q.DeliveryAttemptCount
      ,q.IsResponse
      ,m.PartCount
      ,m.Size
      ,m.CorrelationId
      ,m.MessageVersion
      ,m.Action
      ,m.ReceiveTime
      ,m.ReceiveAddress
      ,m.CreateTime
from QueueEntry q with (nolock)
    ,Message m with (nolock)
where q.BatchId = @batchId
  and q.MessageId = m.Id
order by q.Priority desc
        ,q.Id asc; ";

            string dequeueTransactionName = "dequeue";
            connection.Open();
            // Both the claim and the read run in this ReadCommitted transaction, so the claim
            // becomes visible to others only after the rows have been mapped and committed.
            SqlTransaction dequeueTransaction = connection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, dequeueTransactionName);
            try
            {
                try
                {
                    var results = connection.Query(dequeueStatement, 
                                    new 
                                    { 
                                        count = maxEntryCount, 
                                        machineName = machineName, 
                                        processId = processId, 
                                        appDomainId = appDomainId,
                                        processorId = processorId,
                                        batchId = batchId
                                    }, dequeueTransaction);

                    // With no rows this returns before Commit; the finally then disposes the
                    // transaction, so nothing stays claimed.
                    if (results.Count() == 0)
                    {
                        Logger.LogDebug(MethodBase.GetCurrentMethod(), "No entries to dequeue.");
                        return null;
                    }

                    foreach (var row in results)
                    {
                        QueueEntry rt = new QueueEntry();
                        rt.Id = row.Id;
                        rt.MessageId = row.MessageId;
                        rt.ExpirationTime = row.ExpirationTime;
                        rt.StateId = row.StateId;
                        // Rebuilds the routing header from the bytes passed to EnqueueEntry.
                        rt.RoutingHeader = RoutingHeader.CreateFromByteArray((byte[])row.RoutingHeader);
                        rt.Priority = row.Priority;
                        rt.OrderedDelivery = row.OrderedDelivery;
                        rt.EnqueueTime = row.EnqueueTime;
                        rt.ReceiverMachineName = row.ReceiverMachineName;
                        rt.ReceiverProcessId = row.ReceiverProcessId;
                        rt.ReceiverAppDomainId = row.ReceiverAppDomainId;
                        rt.MachineName = row.MachineName;
                        rt.ProcessId = row.ProcessId;
                        rt.ProcessorId = row.ProcessorId;
                        rt.BatchId = row.BatchId;
                        rt.DequeueTime = row.DequeueTime;
                        rt.DequeueAttemptCount = row.DequeueAttemptCount;
                        rt.DeliveryAttemptCount = row.DeliveryAttemptCount;
                        rt.IsResponse = row.IsResponse;
                        rt.PartCount = row.PartCount;
                        rt.Size = row.Size;
                        rt.CorrelationId = row.CorrelationId;
                        rt.MessageVersion = row.MessageVersion;
                        rt.Action = row.Action;
                        rt.ReceiveTime = row.ReceiveTime;
                        rt.ReceiveAddress = row.ReceiveAddress;
                        rt.CreateTime = row.CreateTime;
                        queueEntries.Add(rt);
                    }

                    // Commit comes last, so an error while mapping any row undoes the whole claim.
                    dequeueTransaction.Commit();
                }
                catch (Exception ex)
                {
                    // Rolling back returns every claimed row to StateId 1 with no batch id;
                    // clearing batchId and setting deqResult routes the method to the null return
                    // below.
                    dequeueTransaction.Rollback(dequeueTransactionName);
                    batchId = Guid.Empty;
                    deqResult = 1;
                    Logger.LogError(MethodBase.GetCurrentMethod(), "Exception-msg: {0}", new string[] { ex.Message });
                }
            }
            finally
            {
                // Runs on every path, including the early return for an empty result.
                if (connection != null)
                {
                    connection.Dispose();
                }
                if (dequeueTransaction != null)
                {
                    dequeueTransaction.Dispose();
                }
            }

            // Reached only after a failure in the inner catch, whose rollback has already released
            // the claim.
            if (deqResult != 0)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "Return code was {0}.", new string[] { deqResult.ToString() });
                return null;
            }
            // Guid.NewGuid never yields Guid.Empty, so this path is taken only through the catch
            // above.
            if (batchId == Guid.Empty)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "BatchId was NULL.");
                return null;
            }
            DequeueResult dequeueResult = new DequeueResult(batchId, queueEntries);
            return dequeueResult;
        }

        /// <summary>
        /// Marks an entry delivered: StateId 3, one more delivery attempt and the delivery time.
        /// The where clause tests only the id, so it applies whatever state the entry is in, and
        /// calling it twice counts two attempts.
        /// </summary>
        public void CompleteEntry(long queueEntryId)
        {
            using (IDbConnection connection = new SqlConnection(Configuration.ConnectionString))
            {
                try
                {
                    connection.Open();
                    Logger.Log(MethodBase.GetCurrentMethod(), LogLevelEnum.Debug, Transaction.Current);
                    string updateStatement = @"update q with (updlock)
set q.StateId = 3
    ,q.DeliveryAttemptCount = DeliveryAttemptCount + 1
    ,q.DeliveryTime = sysutcdatetime()
from QueueEntry q
where q.Id = @queueEntryId ";

                    connection.Execute(updateStatement, new { queueEntryId = queueEntryId });
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns an entry to StateId 1 and clears the machine, process, processor and batch that
        /// Dequeue requires to be empty, so it can be claimed again. Each rollback adds one
        /// delivery attempt; with MaxDeliveryAttemptCount 3, after three rollbacks the count is 3,
        /// the check 3 &lt; 3 fails and Dequeue no longer returns it.
        /// </summary>
        public void RollbackEntry(long queueEntryId, Exception exception)
        {
            using (IDbConnection connection = new SqlConnection(Configuration.ConnectionString))
            {
                try
                {
                    connection.Open();
                    string updateStatement = @"update q with (rowlock)
set q.StateId = 1
    ,q.MachineName = null
    ,q.ProcessId = null
    ,q.ProcessorId = null
    ,q.BatchId = null
    ,q.DeliveryAttemptCount = q.DeliveryAttemptCount + 1
    ,q.DeliveryTime = null
    ,q.ErrorMessage = @errorMsg
from QueueEntry q
where q.Id = @queueEntryId ";

                    // exception must not be null; ToString on null throws, and that error is
                    // logged and rethrown like a database error.
                    connection.Execute(updateStatement, new { errorMsg = exception.ToString(), queueEntryId = queueEntryId });
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Parks an entry at StateId 4, which Dequeue never selects, and stores the error text.
        /// Unlike RollbackEntry it keeps the machine, process and processor that claimed it, so the
        /// record shows where it failed.
        /// </summary>
        public void FaultEntry(long queueEntryId, Exception exception)
        {
            using (IDbConnection connection = new SqlConnection(Configuration.ConnectionString))
            {
                try
                {
                    connection.Open();
                    string updateStatement = @"update q with (rowlock)
set q.StateId = 4
    ,q.BatchId = null
    ,q.DeliveryAttemptCount = q.DeliveryAttemptCount + 1
    ,q.DeliveryTime = null
    ,q.ErrorMessage = @errorMsg
from QueueEntry q
where q.Id = @queueEntryId ";

                    connection.Execute(updateStatement, new { errorMsg = exception.ToString(), queueEntryId = queueEntryId });
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Adds a separate error record with the caller's routing header, location and attempt
        /// count; no queue entry is changed, so callers that also want the entry out of the queue
        /// must call FaultEntry or RollbackEntry.
        /// </summary>
        public void CreateErrorMessage(long messageId, byte[] routingHeaderByteArray, string machineName, int processId, int appDomainId, int deliveryAttemptCount, Exception exception)
        {
            using (IDbConnection connection = new SqlConnection(Configuration.ConnectionString))
            {
                try
                {
                    connection.Open();
                    string insertErrorMessageStatement = @"insert ErrorMessage
(MessageId
,RoutingHeader
,MachineName
,ProcessId
,AppDomainId
,DeliveryAttemptCount
,ErrorMessage
,CreateTime)
values
(@messageId
,@routingHeader
,@machineName
,@processId
,@appDomainId
,@deliveryAttemptCount
,@errorMsg
,sysutcdatetime()) ";

                    connection.Execute(insertErrorMessageStatement, new {
                                                                    messageId = messageId,
                                                                    routingHeader = routingHeaderByteArray,
                                                                    machineName = machineName,
                                                                    processId = processId,
                                                                    appDomainId = appDomainId,
                                                                    deliveryAttemptCount = deliveryAttemptCount,
                                                                    errorMsg = exception.ToString()
                                                                });
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod(), ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes each item followed by the separator, the last one included: 1, 2 and 3 give
        /// "1,2,3,", and an empty sequence gives "". A null item throws on ToString.
        /// </summary>
        private string ToDelimitedString<T>(IEnumerable<T> items, char seperator = ',')
        {
            StringBuilder delimitedStringBuilder = new StringBuilder();
            foreach (var item in items)
            {
                delimitedStringBuilder.Append(item.ToString());
                delimitedStringBuilder.Append(seperator);
            }
            return delimitedStringBuilder.ToString();
        }

        /// <summary>
        /// A lazy iterator, so Split runs only when enumeration starts and a null string throws
        /// then. A trailing separator yields a final empty element: "1,2,3," gives "1", "2", "3"
        /// and "".
        /// </summary>
        private IEnumerable<string> FromDelimitedString(string delimitedString, char seperator = ',')
        {
            var elements = delimitedString.Split(seperator);
            foreach (var element in elements)
            {
                yield return element;
            }
        }
    }
}
