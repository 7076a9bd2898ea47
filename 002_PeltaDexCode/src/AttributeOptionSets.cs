[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum sharepointsite_statuscode {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Active = 1,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Inactive = 2,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum sla_statuscode {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Draft = 1,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Active = 2,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum socialactivity_postmessagetype {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    PublicMessage = 0,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    PrivateMessage = 1,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum socialactivity_statuscode {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Completed = 1,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Failed = 2,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Processing = 3,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Open = 4,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Canceled = 5,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum socialprofile_community {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Facebook = 1,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Twitter = 2,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Other = 0,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum socialprofile_statuscode {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Active = 1,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Inactive = 2,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum syncattributemapping_syncdirection {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    None = 0,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    ToExchange = 1,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    ToCRM = 2,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Bidirectional = 3,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum task_statuscode {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    NotStarted = 2,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    InProgress = 3,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Waitingonsomeoneelse = 4,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Completed = 5,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Canceled = 6,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Deferred = 7,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum transactioncurrency_statuscode {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Active = 1,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Inactive = 2,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum transformationmapping_statuscode {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Active = 0,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum uomschedule_statuscode {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Active = 1,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Inactive = 2,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum userquery_statuscode {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Active = 1,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    All = 3,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Inactive = 2,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum workflow_runas {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Owner = 0,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    CallingUser = 1,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum workflow_stage {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Preoperation = 20,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Postoperation = 40,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum workflow_statuscode {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Draft = 1,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    Activated = 2,
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
[System.Runtime.Serialization.DataContractAttribute()]
public enum workflowlog_objecttypecode {

    [System.Runtime.Serialization.EnumMemberAttribute()]
    SystemJob = 4700,

    [System.Runtime.Serialization.EnumMemberAttribute()]
    WorkflowSession = 4710,
}
