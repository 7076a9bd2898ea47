namespace MSCRMConnector.ek_CrmService {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2217:DoNotMarkEnumsWithFlags")]
    [System.Flags()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum AccessRights {
        
        ReadAccess = 1,
        
        WriteAccess = 2,
        
        AppendAccess = 4,
        
        AppendToAccess = 8,
        
        CreateAccess = 16,
        
        DeleteAccess = 32,
        
        ShareAccess = 64,
        
        AssignAccess = 128,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum AccountState {
        
        Active = 0,
        
        Inactive = 1,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActivityPointerState {
        
        Open = 0,
        
        Completed = 1,
        
        Canceled = 2,
        
        Scheduled = 3,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum AppointmentState {
        
        Open = 0,
        
        Completed = 1,
        
        Canceled = 2,
        
        Scheduled = 3,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum AsyncOperationState {
        
        Ready = 0,
        
        Suspended = 1,
        
        Locked = 2,
        
        Completed = 3,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum BulkDeleteOperationState {
        
        Ready = 0,
        
        Suspended = 1,
        
        Locked = 2,
        
        Completed = 3,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/CoreTypes")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum BulkOperationSource {
        
        QuickCampaign = 0,
        
        CampaignActivity = 1,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum BulkOperationState {
        
        Open = 0,
        
        Closed = 1,
        
        Canceled = 2,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum BusinessUnitState {
        
        Active = 0,
        
        Inactive = 1,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum CampaignActivityState {
        
        Open = 0,
        
        Closed = 1,
        
        Canceled = 2,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum CampaignResponseState {
        
        Open = 0,
        
        Closed = 1,
        
        Canceled = 2,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum CampaignState {
        
        Active = 0,
        
        Inactive = 1,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ColumnMappingState {
        
        Active = 0,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="int", Justification="Codegenerated")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ConditionOperator {
        
        Equal = 0,
        
        NotEqual = 1,
        
        GreaterThan = 2,
        
        LessThan = 3,
        
        GreaterEqual = 4,
        
        LessEqual = 5,
        
        Like = 6,
        
        NotLike = 7,
        
        In = 8,
        
        NotIn = 9,
        
        Between = 10,
        
        NotBetween = 11,
        
        Null = 12,
        
        NotNull = 13,
        
        Yesterday = 14,
        
        Today = 15,
        
        Tomorrow = 16,
        
        Last7Days = 17,
        
        Next7Days = 18,
        
        LastWeek = 19,
        
        ThisWeek = 20,
        
        NextWeek = 21,
        
        LastMonth = 22,
        
        ThisMonth = 23,
        
        NextMonth = 24,
        
        On = 25,
        
        OnOrBefore = 26,
        
        OnOrAfter = 27,
        
        LastYear = 28,
        
        ThisYear = 29,
        
        NextYear = 30,
        
        LastXHours = 31,
        
        NextXHours = 32,
        
        LastXDays = 33,
        
        NextXDays = 34,
        
        LastXWeeks = 35,
        
        NextXWeeks = 36,
        
        LastXMonths = 37,
        
        NextXMonths = 38,
        
        LastXYears = 39,
        
        NextXYears = 40,
        
        EqualUserId = 41,
        
        NotEqualUserId = 42,
        
        EqualBusinessId = 43,
        
        NotEqualBusinessId = 44,
        
        EqualUserLanguage = 45,
        
        NotOn = 46,
        
        OlderThanXMonths = 47,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ConnectionRoleState {
        
        Active = 0,
        
        Inactive = 1,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ConnectionState {
        
        Active = 0,
        
        Inactive = 1,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ContactState {
        
        Active = 0,
        
        Inactive = 1,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ContractDetailState {
        
        Existing = 0,
        
        Renewed = 1,
        
        Canceled = 2,
        
        Expired = 3,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ContractState {
        
        Draft = 0,
        
        Invoiced = 1,
        
        Active = 2,
        
        [System.Xml.Serialization.XmlEnumAttribute("On Hold")]
        OnHold = 3,
        
        Canceled = 4,
        
        Expired = 5,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void CreateCompletedEventHandler(object sender, CreateCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void DeleteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum DiscountTypeState {
        
        Active = 0,
        
        Inactive = 1,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum DuplicateRuleState {
        
        Inactive = 0,
        
        Active = 1,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum EmailState {
        
        Open = 0,
        
        Completed = 1,
        
        Canceled = 2,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum EntityName {
        
        none = 0,

        account = 1,
        activitymimeattachment = 2,
        activityparty = 3,
        activitypointer = 4,
        annotation = 5,
        annualfiscalcalendar = 6,
        appointment = 7,
        asyncoperation = 8,
        attributemap = 9,
        audit = 10,
        bulkdeletefailure = 11,
        bulkdeleteoperation = 12,
        bulkoperation = 13,
        bulkoperationlog = 14,
        businessunit = 15,
        businessunitnewsarticle = 16,
        calendar = 17,
        calendarrule = 18,
        campaign = 19,
        campaignactivity = 20,
        campaignactivityitem = 21,
        campaignitem = 22,
        campaignresponse = 23,
        columnmapping = 24,
        competitor = 25,
        connection = 26,
        connectionrole = 27,
        connectionroleobjecttypecode = 28,
        constraintbasedgroup = 29,
        contact = 30,
        contract = 31,
        contractdetail = 32,
        contracttemplate = 33,
        customeraddress = 34,
        customeropportunityrole = 35,
        customerrelationship = 36,
        dependency = 37,
        discount = 38,
        discounttype = 39,
        displaystring = 40,
        duplicaterecord = 41,
        duplicaterule = 42,
        duplicaterulecondition = 43,
        email = 44,
        entitymap = 45,
        equipment = 46,
        fax = 47,
        fieldpermission = 48,
        fieldsecurityprofile = 49,
        fixedmonthlyfiscalcalendar = 50,
        goal = 51,
        goalrollupquery = 52,
        import = 53,
        importentitymapping = 54,
        importfile = 55,
        importjob = 56,
        importlog = 57,
        importmap = 58,
        incident = 59,
        incidentresolution = 60,
        invaliddependency = 61,
        invoice = 62,
        invoicedetail = 63,
        isvconfig = 64,
        kbarticle = 65,
        kbarticlecomment = 66,
        kbarticletemplate = 67,
        lead = 68,
        leadaddress = 69,
        letter = 70,
        license = 71,
        list = 72,
        listmember = 73,
        lookupmapping = 74,
        mailmergetemplate = 75,
        metric = 76,
        monthlyfiscalcalendar = 77,
        notification = 78,
        opportunity = 79,
        opportunityclose = 80,
        opportunityproduct = 81,
        orderclose = 82,
        organization = 83,
        organizationui = 84,
        ownermapping = 85,
        phonecall = 86,
        picklistmapping = 87,
        pluginassembly = 88,
        plugintype = 89,
        plugintypestatistic = 90,
        pricelevel = 91,
        principalobjectattributeaccess = 92,
        privilege = 93,
        processsession = 94,
        product = 95,
        productpricelevel = 96,
        publisher = 97,
        publisheraddress = 98,
        quarterlyfiscalcalendar = 99,
        queue = 100,
        queueitem = 101,
        quote = 102,
        quoteclose = 103,
        quotedetail = 104,
        recurrencerule = 105,
        recurringappointmentmaster = 106,
        relationshiprole = 107,
        relationshiprolemap = 108,
        report = 109,
        reportcategory = 110,
        reportentity = 111,
        reportlink = 112,
        reportvisibility = 113,
        resource = 114,
        resourcegroup = 115,
        resourcespec = 116,
        role = 117,
        rollupfield = 118,
        salesliterature = 119,
        salesliteratureitem = 120,
        salesorder = 121,
        salesorderdetail = 122,
        savedquery = 123,
        savedqueryvisualization = 124,
        sdkmessage = 125,
        sdkmessagefilter = 126,
        sdkmessagepair = 127,
        sdkmessageprocessingstep = 128,
        sdkmessageprocessingstepimage = 129,
        sdkmessageprocessingstepsecureconfig = 130,
        sdkmessagerequest = 131,
        sdkmessagerequestfield = 132,
        sdkmessageresponse = 133,
        sdkmessageresponsefield = 134,
        semiannualfiscalcalendar = 135,
        service = 136,
        serviceappointment = 137,
        serviceendpoint = 138,
        sharepointdocumentlocation = 139,
        sharepointsite = 140,
        site = 141,
        sitemap = 142,
        solution = 143,
        solutioncomponent = 144,
        subject = 145,
        subscription = 146,
        subscriptionclients = 147,
        subscriptionsyncinfo = 148,
        systemform = 149,
        systemuser = 150,
        task = 151,
        team = 152,
        template = 153,
        territory = 154,
        timezonedefinition = 155,
        timezonelocalizedname = 156,
        timezonerule = 157,
        transactioncurrency = 158,
        transformationmapping = 159,
        transformationparametermapping = 160,
        uom = 161,
        uomschedule = 162,
        userentityinstancedata = 163,
        userentityuisettings = 164,
        userform = 165,
        userquery = 166,
        userqueryvisualization = 167,
        usersettings = 168,
        webresource = 169,
        workflow = 170,
        workflowdependency = 171,
        workflowlog = 172,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/CoreTypes")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="string", Justification="CodeGenerated")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum EntitySource {
        
        Account = 0,
        
        Contact = 1,
        
        Lead = 2,
        
        All = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void ExecuteCompletedEventHandler(object sender, ExecuteCompletedEventArgs e);
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="byte", Justification="Code Generated")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum FaxState {
        
        Open = 0,
        
        Completed = 1,
        
        Canceled = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void FetchCompletedEventHandler(object sender, FetchCompletedEventArgs e);
    
    
    public interface ICrmService {
        
        CallerOriginToken CallerOriginTokenValue {
            get;
            set;
        }
        
        void CancelAsync(object userState);
        
        CorrelationToken CorrelationTokenValue {
            get;
            set;
        }
        
        System.Guid Create(BusinessEntity entity);
        
        void CreateAsync(BusinessEntity entity);
        
        void CreateAsync(BusinessEntity entity, object userState);
        
        event CreateCompletedEventHandler CreateCompleted;
        
        CrmAuthenticationToken CrmAuthenticationTokenValue {
            get;
            set;
        }
        
        void Delete(string entityName, System.Guid id);
        
        void DeleteAsync(string entityName, System.Guid id);
        
        void DeleteAsync(string entityName, System.Guid id, object userState);
        
        event DeleteCompletedEventHandler DeleteCompleted;
        
        Response Execute(Request Request);
        
        void ExecuteAsync(Request Request);
        
        void ExecuteAsync(Request Request, object userState);
        
        event ExecuteCompletedEventHandler ExecuteCompleted;
        
        string Fetch(string fetchXml);
        
        void FetchAsync(string fetchXml);
        
        void FetchAsync(string fetchXml, object userState);
        
        event FetchCompletedEventHandler FetchCompleted;
        
        BusinessEntity Retrieve(string entityName, System.Guid id, ColumnSetBase columnSet);
        
        void RetrieveAsync(string entityName, System.Guid id, ColumnSetBase columnSet);
        
        void RetrieveAsync(string entityName, System.Guid id, ColumnSetBase columnSet, object userState);
        
        event RetrieveCompletedEventHandler RetrieveCompleted;
        
        BusinessEntityCollection RetrieveMultiple(QueryBase query);
        
        void RetrieveMultipleAsync(QueryBase query);
        
        void RetrieveMultipleAsync(QueryBase query, object userState);
        
        event RetrieveMultipleCompletedEventHandler RetrieveMultipleCompleted;
        
        void Update(BusinessEntity entity);
        
        void UpdateAsync(BusinessEntity entity);
        
        void UpdateAsync(BusinessEntity entity, object userState);
        
        event UpdateCompletedEventHandler UpdateCompleted;
        
        string Url {
            get;
            set;
        }
        
        bool UseDefaultCredentials {
            get;
            set;
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ImportEntityMappingState {
        
        Active = 0,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ImportFileState {
        
        Active = 0,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ImportLogState {
        
        Active = 0,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum InvoiceState {
        
        Active = 0,
        
        Closed = 1,
        
        Paid = 2,
        
        Canceled = 3,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum JoinOperator {
        
        Inner = 0,
        
        LeftOuter = 1,
        
        Natural = 2,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum KbArticleState {
        
        Draft = 0,
        
        Unapproved = 1,
        
        Published = 2,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum LetterState {
        
        Open = 0,
        
        Completed = 1,
        
        Canceled = 2,
    }
}
