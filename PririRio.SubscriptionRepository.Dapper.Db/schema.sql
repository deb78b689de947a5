-- SQL Server schema for the subscription repository (SubscriptionRepository*.cs): the tables and
-- columns its statements read and write. Database named by the "PririRioDb" connection string.
-- ClientTypeDbId: 0 subscriber, 1 publisher.
create table Client
(DbId                    bigint identity(1,1) not null primary key
,Id                      nvarchar(256) not null
,ClientTypeDbId          bigint        not null
,ModificationDateTimeUtc datetime2     not null);

create table Subscriber
(SubscriberDbId bigint not null primary key references Client(DbId));

create table Publisher
(PublisherDbId bigint not null primary key references Client(DbId));

create table NamespaceDefinition
(DbId       bigint identity(1,1) not null primary key
,ClientDbId bigint         not null references Client(DbId)
,Prefix     nvarchar(256)  not null
,Namespace  nvarchar(1024) not null);

-- FilterTypeDbId holds FilterTypeEnum; Filter1DbId/Filter2DbId are the filters a composite refers to.
create table Filter
(DbId           bigint identity(1,1) not null primary key
,Id             nvarchar(256)  not null
,ClientDbId     bigint         not null references Client(DbId)
,FilterTypeDbId bigint         not null
,FilterData     nvarchar(max)  null
,CustomTypeName nvarchar(1024) null
,Filter1DbId    bigint         null references Filter(DbId)
,Filter2DbId    bigint         null references Filter(DbId));

create table Pipeline
(DbId         bigint identity(1,1) not null primary key
,Id           nvarchar(256)  not null
,ClientDbId   bigint         not null references Client(DbId)
,PipelineInfo varbinary(max) not null);

-- The *DbId columns hold EndpointNameEnum, TransportTypeEnum, ExchangeTypeEnum and TransactionScopeOption.
create table Endpoint
(DbId                       bigint identity(1,1) not null primary key
,Id                         nvarchar(256)  not null
,ClientDbId                 bigint         not null references Client(DbId)
,Address                    nvarchar(1024) null
,EndpointNameDbId           int            not null
,CustomEndpointName         nvarchar(256)  null
,TransportTypeDbId          int            not null
,CustomTransportType        nvarchar(1024) null
,ExchangeTypeDbId           int            not null
,TransactionScopeOptionDbId int            not null);

create table Subscription
(DbId                        bigint identity(1,1) not null primary key
,Id                          nvarchar(256) not null
,Name                        nvarchar(256) null
,EndpointId                  nvarchar(256) null
,Persistent                  bit           not null
,DeliveryAttemptIntervalSecs bigint        null
,MaxDeliveryAttemptCount     int           null
,SubscriberDbId              bigint        not null references Subscriber(SubscriberDbId)
,Paused                      bit           not null
,ExpiryDateTimeUtc           datetime2     null
,MessageValidityDurationSecs bigint        null
,RequestPipelineId           nvarchar(256) null
,ResponsePipelineId          nvarchar(256) null);

create table Subscription_Filter
(SubscriptionDbId bigint not null references Subscription(DbId)
,FilterDbId       bigint not null references Filter(DbId)
,primary key (SubscriptionDbId, FilterDbId));

create table Response
(DbId           bigint identity(1,1) not null primary key
,Id             nvarchar(256)  not null
,PublisherDbId  bigint         not null references Publisher(PublisherDbId)
,ResponseAction nvarchar(1024) null
,BufferSize     int            not null
,ResponseXml    nvarchar(max)  null);

create table ReceivePort
(DbId                    bigint identity(1,1) not null primary key
,Id                      nvarchar(256) not null
,Name                    nvarchar(256) null
,PublisherDbId           bigint        not null references Publisher(PublisherDbId)
,EndpointId              nvarchar(256) null
,Paused                  bit           not null
,ExpiryDateTimeUtc       datetime2     null
,ResponseId              nvarchar(256) null
,GenerateDefaultResponse bit           not null
,RequestPipelineId       nvarchar(256) null
,ResponsePipelineId      nvarchar(256) null);
