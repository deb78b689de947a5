-- SQL Server schema for the message repository (MessageRepository.cs): the tables and columns its
-- statements read and write. Database named by the "PririRioDb" connection string.
create table Message
(Id             bigint identity(1,1) not null primary key
,CorrelationId  nvarchar(64)   not null
,MessageVersion nvarchar(256)  not null
,Action         nvarchar(1024) null
,ReceiveTime    datetime2      not null
,ReceiveAddress nvarchar(1024) not null
,CreateTime     datetime2      not null
,PartCount      int            null
,Size           int            null);

create table MessageFragment
(Id        bigint identity(1,1) not null primary key
,MessageId bigint         not null references Message(Id)
,PartIndex int            not null
,Body      varbinary(max) not null
,Size      int            not null
,constraint UQ_MessageFragment unique (MessageId, PartIndex));

-- StateId: 0 created, 1 ready (CompleteMessage), 2 claimed (Dequeue), 3 delivered, 4 faulted.
create table QueueEntry
(Id                          bigint identity(1,1) not null primary key
,MessageId                   bigint           not null references Message(Id)
,RoutingHeader               varbinary(max)   not null
,Priority                    int              not null
,OrderedDelivery             bit              not null
,ReceiverMachineName         nvarchar(256)    null
,ReceiverProcessId           int              null
,ReceiverAppDomainId         int              null
,EnqueueTime                 datetime2        not null
,ExpirationTime              datetime2        null
,StateId                     tinyint          not null
,DequeueAttemptCount         int              not null
,DeliveryAttemptCount        int              not null
,DeliveryAttemptIntervalSecs bigint           not null
,MaxDeliveryAttemptCount     int              not null
,IsResponse                  bit              not null
,MachineName                 nvarchar(256)    null
,ProcessId                   int              null
,ProcessorId                 nvarchar(256)    null
,BatchId                     uniqueidentifier null
,DequeueTime                 datetime2        null
,DeliveryTime                datetime2        null
,ErrorMessage                nvarchar(max)    null);

create index IX_QueueEntry_StateId_BatchId on QueueEntry (StateId, BatchId);
create index IX_QueueEntry_MessageId on QueueEntry (MessageId);

create table ErrorMessage
(Id                   bigint identity(1,1) not null primary key
,MessageId            bigint         not null references Message(Id)
,RoutingHeader        varbinary(max) null
,MachineName          nvarchar(256)  null
,ProcessId            int            not null
,AppDomainId          int            not null
,DeliveryAttemptCount int            not null
,ErrorMessage         nvarchar(max)  null
,CreateTime           datetime2      not null);
