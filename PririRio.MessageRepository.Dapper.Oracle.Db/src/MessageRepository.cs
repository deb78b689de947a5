/*
 * Stores messages, their byte fragments and their delivery queue in an Oracle database, and moves
 * queue entries through numeric states. A writer calls CreateMessage, then CreateMessageFragment
 * for each part and EnqueueEntry to add queue entries at state 0. It finishes with
 * CompleteMessage, which records the part count and size and lifts those entries to state 1.
 * Dequeue, called directly or through StartDequeueEnties, claims state-1 rows into a batch at
 * state 2 and returns them joined with their message; the consumer then calls CompleteEntry (state
 * 3), RollbackEntry (back to 1) or FaultEntry (state 4). Each database method opens and disposes
 * its own connection from Configuration.ConnectionString; all but Dequeue log failures through
 * Logger and rethrow them, while Dequeue logs failures in its claim-and-read step and returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.MessageRepository.Interfaces;
using System.Text;
using Oracle.DataAccess.Client;
using Dapper;
using PririRio.Utilities;

namespace PririRio.MessageRepository.Dapper.Oracle.Db
{
    /// <summary>
    /// No connection or transaction is held between calls, so the only state shared across calls is
    /// the Logger and Configuration pair, plus the row states kept in the database.
    /// </summary>
    public class MessageRepository : IMessageRepository
    {
        /// <summary>
        /// Both dependencies are stored as given, without checks; a null logger only shows up when
        /// a method first tries to log.
        /// </summary>
        public MessageRepository(ILogger logger, IDbMessageRepositoryConfiguration configuration)
        {
            Logger = logger;
            Configuration = configuration;
        }

        public ILogger Logger { get; set; }
        /// <summary>
        /// Both properties have public setters, and ConnectionString is read again on every call,
        /// so a replaced configuration takes effect on the next call.
        /// </summary>
        public IDbMessageRepositoryConfiguration Configuration { get; set; }

        /// <summary>
        /// Inserts the message header row and returns the Id the database assigns to it; CreateTime
        /// comes from the database clock, while ReceiveTime is the caller's value.
        /// </summary>
        public long CreateMessage(string correlationId, string messageVersion, string action, DateTime receiveTime, string receiveAddress)
        {
            // The using block disposes the connection on both the return and the rethrow path;
            // CreateMessageFragment, EnqueueEntry and CompleteMessage use the same pattern, while
            // the later methods dispose in a finally block.
            using (IDbConnection connection = new OracleConnection(Configuration.ConnectionString))
            {
                try
                {
                    connection.Open();

                    long id = 0;

                    string sql = @"insert into Message
                                                    (CorrelationId
                                                    ,MessageVersion
                                                    ,Action
                                                    ,ReceiveTime
                                                    ,ReceiveAddress
                                                    ,CreateTime)
                                           values (@correlationId
                                                  ,@messageVersion
                                                  ,@action
                                                  ,@receiveTime
                                                  ,@receiveAddress
                                                  ,current_timestamp)
                                           returning Id into @Id ";

                    // QueryReturning gets the SQL with its @ placeholders unchanged and the name
                    // of the returning bind, Id; its long result is the new message Id, which the
                    // fragment, queue and completion calls later take as messageId.
                    id = connection.QueryReturning<long>(sql, new { correlationId, messageVersion, action, receiveTime, receiveAddress }, "Id");

                    return id;
                }
                catch (Exception ex)
                {
                    // The failing method is logged together with the exception, and throw; then
                    // rethrows it with its original stack trace.
                    Logger.Log(MethodInfo.GetCurrentMethod(), ex);
                    throw;
                }
            }

        }
        
        /// <summary>
        /// Stores one fragment of a message body under its part index and returns the new
        /// MessagePart Id.
        /// </summary>
        public long CreateMessageFragment(long messageId, int partIndex, byte[] body, int size)
        {
            using (IDbConnection connection = new OracleConnection(Configuration.ConnectionString))
            {
                try
                {
                    connection.Open();

                    // Quoted identifiers are case-sensitive in Oracle, so BODY and SIZE must match
                    // the upper-case column names exactly; CompleteMessage and Dequeue quote SIZE
                    // the same way.
                    string sql = @"insert into MessagePart (MessageId
                                                         ,PartIndex
                                                         ,""BODY""
                                                           ,""SIZE"") values (@messageId
                                                                        ,@partIndex
                                                                        ,@bodyPrmt
                                                                        ,@sizePrmt)
                                                                         returning Id into @Id";

                    // Only the first size bytes of body are stored, so a caller can pass a larger
                    // reusable buffer; for example, a 4096-byte buffer with size 1000 stores a
                    // 1000-byte array and SIZE 1000. A size larger than body.Length makes
                    // BlockCopy throw, and a negative size fails when the array is allocated; both
                    // failures are logged and rethrown.
                    byte[] arr = new byte[size];
                    Buffer.BlockCopy(body, 0, arr, 0, size);

                    var id = connection.QueryReturning<long>(sql, new { messageId, partIndex, bodyPrmt = arr, sizePrmt = size }, "Id");

                    return id;
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodInfo.GetCurrentMethod(), ex);

                    throw;
                }
            }
        }

        /// <summary>
        /// Adds a delivery entry for an existing message and returns its Id. The entry starts at
        /// StateId 0 with zero dequeue and delivery attempts, so Dequeue ignores it until
        /// CompleteMessage moves it to state 1.
        /// </summary>
        public long EnqueueEntry(long messageId, byte[] routingHeaderByteArray, int priority, bool orderedDelivery, string receiverMachineName, int receiverProcessId, int receiverAppDomainId, long? validityDurationSecs, long deliveryAttemptIntervalSecs, int maxDeliveryAttemptCount, bool isResponse)
        {
            using (IDbConnection connection = new OracleConnection(Configuration.ConnectionString))
            {
                try
                {
                    connection.Open();

                    // ExpirationTime is computed in the database as the enqueue time plus the
                    // validity in seconds; for example, 300 gives an expiry five minutes after
                    // EnqueueTime, after which Dequeue no longer claims the entry.
                    string sql = @"insert into QueueEntry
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
                        values (@messageId
                                  ,@routingHeader
                                  ,@priority
                                  ,@orderedDelivery
                                  ,@receiverMachineName
                                  ,@receiverProcessId
                                  ,@receiverAppDomainId
                                  ,current_timestamp
                                  ,current_timestamp + numtodsinterval (@messageValidityDurationSecs, 'second')
                                  ,0
                                  ,0
                                  ,0
                                  ,@deliveryAttemptIntervalSecs
                                  ,@maxDeliveryAttemptCount
                                  ,@isResponse) 
                          returning Id into @Id";

                    
                   long id = 0;
                    // A null validity duration is passed as null, so ExpirationTime is left null.
                    long? sqlValiditySecs = null;

                    if (validityDurationSecs.HasValue)
                    {
                        sqlValiditySecs = (long)validityDurationSecs.Value;
                    }

                    // The flags are stored as the integers returned by Convertor.BooleanToInt32;
                    // the dequeue filter compares IsResponse with 0 and 1, and Dequeue reads both
                    // columns back with Convertor.Int32ToBoolean.
                    id = connection.QueryReturning<long>(sql, new
                    {
                        messageId,
                        routingHeader = routingHeaderByteArray,
                        priority,
                        orderedDelivery = Convertor.BooleanToInt32(orderedDelivery),
                        receiverMachineName,
                        receiverProcessId,
                        receiverAppDomainId,
                        messageValidityDurationSecs = sqlValiditySecs,
                        deliveryAttemptIntervalSecs,
                        maxDeliveryAttemptCount,
                        isResponse = Convertor.BooleanToInt32(isResponse)
                    },
                    "Id");

                    return id;
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodInfo.GetCurrentMethod(), ex);

                    throw;
                }
            }
        }

        /// <summary>
        /// Marks a message as fully written: it records the part count and total size, then
        /// releases the message's waiting queue entries to consumers.
        /// </summary>
        public void CompleteMessage(long messageId, int partCount, int size)
        {
            using (IDbConnection connection = new OracleConnection(Configuration.ConnectionString))
            {
                try
                {
                    connection.Open();

                    // Logs the ambient System.Transactions transaction, if there is one, at debug
                    // level; the two updates below run as separate statements on this connection.
                    Logger.Log(MethodInfo.GetCurrentMethod(), LogLevelEnum.Debug, System.Transactions.Transaction.Current);

                    // Populate info into the message
                    string sql = @"update Message set PartCount = @partCount
                                                     ,""SIZE""  = @sizePrmt
                                     where Id = @messageId ";

                    connection.ExecuteOracleSafe(sql, new { partCount, sizePrmt = size, messageId });

                    // Update the queue entry's state
                    sql = @"update QueueEntry set StateId = 1
                                      where MessageId = @messageId
                                        and StateId   = 0 ";

                    // Only entries still at state 0 move to 1, which makes them eligible for
                    // Dequeue; entries already claimed, completed or faulted are left alone, so
                    // repeating the call does not reset them.
                    connection.ExecuteOracleSafe(sql, new { messageId });                    
                    
                }
                catch (Exception ex)
                {
                    Logger.Log(MethodInfo.GetCurrentMethod(), ex);

                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the body of one fragment, or null when no row matches. If a matching row holds a
        /// null body, that is logged as an error and null is returned; if several rows match and
        /// none is null, the last one read is returned.
        /// </summary>
        public byte[] GetMessageFragment(long messageId, int partIndex)
        {
            IDbConnection connection = new OracleConnection(Configuration.ConnectionString);
            try
            {
                connection.Open();

                string sql = @"select m.Body
                                 from MessagePart m
                                where m.MessageId = @messageId
                                  and m.PartIndex = @partIndex ";

                byte[] body = null;

                // Dapper's Query gets the SQL with every @ turned into :, the Oracle bind prefix;
                // the select text holds no other @ characters.
                IEnumerable<byte[]> result = connection.Query<byte[]>(sql.Replace("@",":"), new { messageId, partIndex });

                foreach (var res in result)
                {
                    if (res == null)
                    {
                        Logger.LogError(MethodInfo.GetCurrentMethod(), "MessageFragment could not be read. MessageId: {0}; PartIndex: {1}.", messageId.ToString(), partIndex.ToString());
                        return null;
                    }
                    else
                    {
                        body = res;
                    }
                }

                return body;
            }
            catch (Exception ex)
            {
                Logger.Log(MethodInfo.GetCurrentMethod(), ex);

                throw;
            }
            finally
            {
                // Disposal sits in finally, so the connection is also released on the early null
                // return and on the rethrow.
                connection.Dispose();
            }
        }

        /// <summary>
        /// Runs Dequeue on the default task scheduler and hands back the task. The catch here only
        /// sees failures in starting the task; anything Dequeue throws, such as a failed Open, is
        /// carried by the returned task instead.
        /// </summary>
        public Task<DequeueResult> StartDequeueEnties(int maxEntryCount, string machineName, int processId, int appDomainId, string processorId)
        {
            try
            {
                return Task.Factory.StartNew(() => { return Dequeue(maxEntryCount, machineName, processId, appDomainId, processorId); } );
            }
            catch (Exception ex)
            {
                Logger.Log(MethodInfo.GetCurrentMethod(), ex);

                throw;
            }
        }

        /// <summary>
        /// Claims up to maxEntryCount ready entries for this caller in one committed update, then
        /// reads them back with their message data. Returns null when nothing was claimed or when
        /// the claim-and-read step fails; otherwise it returns a DequeueResult carrying the batch
        /// GUID and the entries.
        /// </summary>
        public DequeueResult Dequeue(int maxEntryCount, string machineName, int processId, int appDomainId, string processorId)
        {
            // A fresh GUID tags this call's claim; it is stored as text in BatchId and is the only
            // link between the update and the select that follows.
            Guid batchId = Guid.NewGuid();

            int returnCode = 0;

            // Records whether the claim is already committed, which decides below whether a
            // failure is undone by a rollback or by a compensating update.
            bool committed = false;

            List<QueueEntry> entryList = new List<QueueEntry>();

            OracleConnection connection = new OracleConnection(Configuration.ConnectionString);

            // Claims rows by moving them from state 1 to 2 and stamping them with this caller and
            // batch. A row must be unclaimed, have delivery attempts left and not be expired; a
            // response row is taken only by the machine, process and app domain it is addressed
            // to, while other rows go to any caller. rownum caps the count, but the update has no
            // ordering, so priority does not decide which eligible rows are claimed.
            const string sql1 = @"update QueueEntry set StateId             = 2
                                                   ,MachineName         = @machineName
                                                   ,ProcessId           = @processId 
                                                   ,ProcessorId         = @processorId
                                                   ,BatchId             = @batchId 
                                                   ,DequeueTime         = current_timestamp
                                                   ,DequeueAttemptCount = DequeueAttemptCount + 1
                                      where StateId = 1
                                        and BatchId is null
                                        and DeliveryAttemptCount < MaxDeliveryAttemptCount 
                                        and (ExpirationTime is null 
                                         or ExpirationTime > current_timestamp)
                                        and rownum <= @maxEntryCount
                                        and ((IsResponse = 0)
                                         or (IsResponse = 1 
                                         and ReceiverMachineName = @machineName
                                         and ReceiverProcessId = @processId
                                         and ReceiverAppDomainId = @appDomainId)) ";

            // Reads back exactly the rows stamped with this batch, joined to their Message row,
            // highest priority first and then by Id; this is the order of the returned list.
            const string sql2 = @"select q.Id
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
                                        ,m.""SIZE""
                                        ,m.CorrelationId
                                        ,m.MessageVersion 
                                        ,m.Action 
                                        ,m.ReceiveTime 
                                        ,m.ReceiveAddress
                                        ,m.CreateTime
                                     from QueueEntry q 
                                         ,Message m
                                    where q.BatchId = @batchId
                                      and q.MessageId = m.Id
                                   order by q.Priority desc 
                                           ,q.Id asc ";

            connection.Open();

            // The claim runs in its own ReadCommitted transaction, which is committed before the
            // select; once it commits, other callers' claims skip these rows because BatchId is no
            // longer null.
            OracleTransaction transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);            

            try
            {
                // ExecuteOracleSafe gets the SQL with @ placeholders plus the transaction; the
                // batch GUID is passed in its string form, the same form the select uses and
                // Guid.Parse reads back.
                connection.ExecuteOracleSafe(sql1, new { maxEntryCount, machineName, processId, appDomainId, processorId, batchId = batchId.ToString() }, transaction);

                transaction.Commit();
                committed = true;


                // The select runs after the commit, outside the transaction, with @ turned into :
                // for Dapper's Query; each row comes back as a dynamic object.
                IEnumerable<dynamic> entries = connection.Query(sql2.Replace("@", ":"), new { batchId = batchId.ToString() });

                // An empty batch is a normal outcome: it is logged at debug level and null is
                // returned, and finally still disposes the connection.
                if (entries.Count() == 0)
                {
                    Logger.LogDebug(MethodInfo.GetCurrentMethod(), "No entries to dequeue.", new object[] { });
                    return null;
                }

                // Reconstruct the objects
                foreach (dynamic entry in entries)
                {
                    // Oracle reports unquoted column names in upper case, so the dynamic members
                    // are read as ID, MESSAGEID and so on; numeric columns are cast to the
                    // QueueEntry field types, and columns such as ExpirationTime are assigned as
                    // they come back.
                    QueueEntry queueEntry = new QueueEntry();

                    queueEntry.Id = (long)entry.ID;
                    queueEntry.MessageId = (long)entry.MESSAGEID;
                    queueEntry.ExpirationTime = entry.EXPIRATIONTIME;
                    queueEntry.StateId = (byte)entry.STATEID;
                    // The routing header is rebuilt from the bytes EnqueueEntry stored.
                    queueEntry.RoutingHeader = RoutingHeader.CreateFromByteArray((byte[])entry.ROUTINGHEADER);
                    queueEntry.Priority = (int)entry.PRIORITY;
                    queueEntry.OrderedDelivery = Convertor.Int32ToBoolean((int)entry.ORDEREDDELIVERY);
                    queueEntry.EnqueueTime = entry.ENQUEUETIME;
                    queueEntry.ReceiverMachineName = entry.RECEIVERMACHINENAME;
                    queueEntry.ReceiverProcessId = (int)entry.RECEIVERPROCESSID;
                    queueEntry.ReceiverAppDomainId = (int)entry.RECEIVERAPPDOMAINID;
                    queueEntry.MachineName = entry.MACHINENAME;
                    queueEntry.ProcessId = (int)entry.PROCESSID;
                    queueEntry.ProcessorId = entry.PROCESSORID;
                    // BatchId was written as the GUID's string form, so it is parsed back here;
                    // every row carries this call's batch GUID.
                    queueEntry.BatchId = Guid.Parse((string)entry.BATCHID);
                    queueEntry.DequeueTime = entry.DEQUEUETIME;
                    queueEntry.DequeueAttemptCount = (int)entry.DEQUEUEATTEMPTCOUNT;
                    queueEntry.DeliveryAttemptCount = (int)entry.DELIVERYATTEMPTCOUNT;
                    queueEntry.IsResponse = Convertor.Int32ToBoolean((int)entry.ISRESPONSE);
                    queueEntry.PartCount = (int)entry.PARTCOUNT;
                    queueEntry.Size = (int)entry.SIZE;
                    queueEntry.CorrelationId = entry.CORRELATIONID;
                    queueEntry.MessageVersion = entry.MESSAGEVERSION;
                    queueEntry.Action = entry.ACTION;
                    queueEntry.ReceiveTime = entry.RECEIVETIME;
                    queueEntry.ReceiveAddress = entry.RECEIVEADDRESS;
                    queueEntry.CreateTime = entry.CREATETIME;

                    entryList.Add(queueEntry);
                }
            }
            catch (Exception ex)
            {
                // Before the commit, the claim is simply rolled back. After it, the rows are
                // already marked as claimed, so a separate update returns this batch's state-2
                // rows to state 1 and clears their claim columns; DequeueAttemptCount keeps its
                // increment.
                if (!committed)
                {
                    transaction.Rollback();
                }
                else
                {
                    try
                    {
                        connection.ExecuteOracleSafe(@"update QueueEntry set StateId = 1
                                                          ,MachineName = null
                                                          ,ProcessId = null
                                                          ,ProcessorId = null
                                                          ,BatchId = null
                                             where BatchId = @batchId
                                               and StateId = 2 ", new { batchId = batchId.ToString() });
                    }
                    catch (Exception releaseEx)
                    {
                        // A failed release is only logged, so the exception reported below is
                        // still the original one.
                        Logger.LogError(MethodInfo.GetCurrentMethod(), "Exception-msg: {0}", releaseEx.Message);
                    }
                }

                // Failures are not rethrown; setting returnCode makes the method log once more and
                // return null after the connection is disposed.
                batchId = Guid.Empty;
                returnCode = 1;

                Logger.LogError(MethodInfo.GetCurrentMethod(), "Exception-msg: {0}", ex.Message);
            }
            finally
            {
                // The connection is disposed before its transaction, and this runs on every path,
                // including the early null return.
                if (connection != null)
                    connection.Dispose();

                if (transaction != null)
                    transaction.Dispose();
            }

            
            // A caller cannot tell an empty batch from a failure, since both yield null; only a
            // successful, non-empty claim produces a DequeueResult.
            if (returnCode != 0)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), "Return code was {0}.", returnCode);
                return null;
            }
            else if (batchId == Guid.Empty)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), "BatchId was NULL." );
                return null;
            }
            else
            {
                DequeueResult result = new DequeueResult(batchId, entryList);
                return result;
            }

        }

        /// <summary>
        /// Marks one entry as delivered: state 3, one more delivery attempt, and DeliveryTime set
        /// to now. The update matches on Id alone, without checking the current state or batch, and
        /// the claim columns keep the values Dequeue stamped.
        /// </summary>
        public void CompleteEntry(long queueEntryId)
        {
            IDbConnection connection = new OracleConnection(Configuration.ConnectionString);

            try
            {
                connection.Open();

                Logger.Log(MethodInfo.GetCurrentMethod(), LogLevelEnum.Debug, System.Transactions.Transaction.Current);

                const string sql = @"update QueueEntry q set q.StateId = 3
                                                          ,q.DeliveryAttemptCount = DeliveryAttemptCount + 1
                                                          ,q.DeliveryTime = current_timestamp
                                            where q.Id = @queueEntryId ";

                connection.ExecuteOracleSafe(sql, new { queueEntryId });
            }
            catch (Exception ex)
            {
                Logger.Log(MethodInfo.GetCurrentMethod(), ex);

                throw;
            }
            finally
            {
                connection.Dispose();
            }
        }

        /// <summary>
        /// Puts one entry back in the queue after a failed delivery: it returns to state 1, its
        /// claim columns and DeliveryTime are cleared, and the exception text is stored.
        /// DeliveryAttemptCount still goes up, so Dequeue stops offering the entry once the count
        /// reaches MaxDeliveryAttemptCount; for example, with a maximum of 3, the third rollback
        /// leaves it at state 1 with a count of 3, which the claim filter excludes.
        /// </summary>
        public void RollbackEntry(long queueEntryId, Exception exception)
        {
            IDbConnection connection = new OracleConnection(Configuration.ConnectionString);

            try
            {
                connection.Open();

                const string sql = @"update QueueEntry q set q.StateId = 1
                                                          ,q.MachineName = null
                                                          ,q.ProcessId = null 
                                                          ,q.ProcessorId = null
                                                          ,q.BatchId = null 
                                                          ,q.DeliveryAttemptCount = q.DeliveryAttemptCount + 1
                                                          ,q.DeliveryTime = null
                                                          ,q.ErrorMessage = @errorMsg
                                            where q.Id = @queueEntryId ";

                // exception.ToString() is evaluated inside the try, so a null exception is logged
                // and rethrown as a NullReferenceException, like any other failure.
                connection.ExecuteOracleSafe(sql, new { errorMsg = exception.ToString(), queueEntryId });
            }
            catch (Exception ex)
            {
                Logger.Log(MethodInfo.GetCurrentMethod(), ex);

                throw;
            }
            finally
            {
                connection.Dispose();
            }
        }

        /// <summary>
        /// Parks one entry at state 4, which the claim filter never selects, storing the exception
        /// text and counting the attempt. Unlike RollbackEntry, it clears only BatchId, so
        /// MachineName, ProcessId and ProcessorId still show who held the entry.
        /// </summary>
        public void FaultEntry(long queueEntryId, Exception exception)
        {
            IDbConnection connection = new OracleConnection(Configuration.ConnectionString);
            try
            {
                connection.Open();

                const string sql = @"update QueueEntry q set q.StateId = 4
                                                          ,q.BatchId = null 
                                                          ,q.DeliveryAttemptCount = q.DeliveryAttemptCount + 1
                                                          ,q.DeliveryTime = null
                                                          ,q.ErrorMessage = @errorMsg
                                            where q.Id = @queueEntryId ";

                connection.ExecuteOracleSafe(sql, new { errorMsg = exception.ToString(), queueEntryId });

            }
            catch (Exception ex)
            {
                Logger.Log(MethodInfo.GetCurrentMethod(), ex);

                throw;
            }
            finally
            {
                connection.Dispose();
            }
        }

        /// <summary>
        /// Inserts a separate error record for a message, holding the given routing header, process
        /// identity, attempt count and exception text; it reads or changes no queue entry, and
        /// CreateTime comes from the database clock.
        /// </summary>
        public void CreateErrorMessage(long messageId, byte[] routingHeaderByteArray, string machineName, int processId, int appDomainId, int deliveryAttemptCount, Exception exception)
        {
            IDbConnection connection = new OracleConnection(Configuration.ConnectionString);

            try
            {
                connection.Open();

                const string sql = @"insert into ErrorMessage
                                                  (MessageId
                                                  ,RoutingHeader
                                                  ,MachineName
                                                  ,ProcessId
                                                  ,AppDomainId
                                                  ,DeliveryAttemptCount
                                                  ,ErrorMessage
                                                  ,CreateTime)
                                         values (@messageId
                                                ,@routingHeader
                                                ,@machineName
                                                ,@processId
                                                ,@appDomainId
                                                ,@deliveryAttemptCount
                                                ,@errorMsg
                                                ,current_timestamp) ";

                connection.ExecuteOracleSafe(sql, new { messageId, routingHeader = routingHeaderByteArray, machineName, processId, appDomainId, deliveryAttemptCount, errorMsg = exception.ToString() });

            }
            catch (Exception ex)
            {
                Logger.Log(MethodInfo.GetCurrentMethod(), ex);

                throw;
            }
            finally
            {
                connection.Dispose();
            }
        }

        /// <summary>
        /// Appends the separator after every item, the last one included; for example, 1, 2, 3
        /// gives "1,2,3," and an empty sequence gives an empty string. A null item throws when
        /// ToString is called on it.
        /// </summary>
        private string ToDelimitedString<T>(IEnumerable<T> items, char seperator = ',')
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (T item in items)
            {
                stringBuilder.Append(item.ToString());
                stringBuilder.Append(seperator);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Splits lazily: because of yield return, Split only runs when enumeration starts, so a
        /// null string throws then rather than at the call. A trailing separator yields a final
        /// empty string; for example, "1,2,3," gives "1", "2", "3" and "".
        /// </summary>
        private IEnumerable<string> FromDelimitedString(string delimitedString, char seperator = ',')
        {
            string[] splitArray = delimitedString.Split(seperator);

            foreach (string s in splitArray)
            {
                yield return s;
            }
        }
    }
}
