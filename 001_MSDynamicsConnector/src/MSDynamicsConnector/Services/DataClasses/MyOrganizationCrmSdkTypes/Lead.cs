namespace Episerver.Marketing.Connector.MSDynamics.Services.DataClasses.MyOrganizationCrmSdkTypes
{


    [System.Runtime.Serialization.DataContractAttribute()]
    [Microsoft.Xrm.Sdk.Client.EntityLogicalNameAttribute("lead")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CrmSvcUtil", "7.0.0000.3048")]
    public partial class Lead : Microsoft.Xrm.Sdk.Entity
    {

        public Lead() :
                base(EntityLogicalName)
        {
        }

        public const string EntityLogicalName = "lead";

        public const int EntityTypeCode = 4;

        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("leadid")]
        public System.Nullable<System.Guid> LeadId
        {
            get
            {
                return this.GetAttributeValue<System.Nullable<System.Guid>>("leadid");
            }
            set
            {
                this.SetAttributeValue("leadid", value);
                if (value.HasValue)
                {
                    base.Id = value.Value;
                }
                else
                {
                    base.Id = System.Guid.Empty;
                }
            }
        }

        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("leadid")]
        public override System.Guid Id
        {
            get
            {
                return base.Id;
            }
            set
            {
                this.LeadId = value;
            }
        }

        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("firstname")]
        public string FirstName
        {
            get
            {
                return this.GetAttributeValue<string>("firstname");
            }
            set
            {
                this.SetAttributeValue("firstname", value);
            }
        }

        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("lastname")]
        public string LastName
        {
            get
            {
                return this.GetAttributeValue<string>("lastname");
            }
            set
            {
                this.SetAttributeValue("lastname", value);
            }
        }

        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("emailaddress1")]
        public string EMailAddress1
        {
            get
            {
                return this.GetAttributeValue<string>("emailaddress1");
            }
            set
            {
                this.SetAttributeValue("emailaddress1", value);
            }
        }

        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("telephone1")]
        public string Telephone1
        {
            get
            {
                return this.GetAttributeValue<string>("telephone1");
            }
            set
            {
                this.SetAttributeValue("telephone1", value);
            }
        }

        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("companyname")]
        public string CompanyName
        {
            get
            {
                return this.GetAttributeValue<string>("companyname");
            }
            set
            {
                this.SetAttributeValue("companyname", value);
            }
        }

        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("subject")]
        public string Subject
        {
            get
            {
                return this.GetAttributeValue<string>("subject");
            }
            set
            {
                this.SetAttributeValue("subject", value);
            }
        }

        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("revenue")]
        public Microsoft.Xrm.Sdk.Money Revenue
        {
            get
            {
                return this.GetAttributeValue<Microsoft.Xrm.Sdk.Money>("revenue");
            }
            set
            {
                this.SetAttributeValue("revenue", value);
            }
        }

        [Microsoft.Xrm.Sdk.AttributeLogicalNameAttribute("numberofemployees")]
        public System.Nullable<int> NumberOfEmployees
        {
            get
            {
                return this.GetAttributeValue<System.Nullable<int>>("numberofemployees");
            }
            set
            {
                this.SetAttributeValue("numberofemployees", value);
            }
        }
    }
}
