namespace AlnoTia.AlnotiaDataService {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/", IsNullable=false)]
    public partial class wtSoapHeader : System.Web.Services.Protocols.SoapHeader {
        
        private string usernameField;
        
        private string passwordField;
        
        private System.Xml.XmlAttribute[] anyAttrField;
        
        /// <remarks/>
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        /// <remarks/>
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Device_CMD {
        
        private string iDREQUESTField;
        
        private short nRMSGField;
        
        private string iDDEVICEField;
        
        private string iDNODEField;
        
        private string cMDField;
        
        private string cMD_NRField;
        
        private int cMD_TYPEField;
        
        private System.Nullable<System.DateTime> dATECMDField;
        
        private string uSERCMDField;
        
        /// <remarks/>
        public string IDREQUEST {
            get {
                return this.iDREQUESTField;
            }
            set {
                this.iDREQUESTField = value;
            }
        }
        
        /// <remarks/>
        public short NRMSG {
            get {
                return this.nRMSGField;
            }
            set {
                this.nRMSGField = value;
            }
        }
        
        /// <remarks/>
        public string IDDEVICE {
            get {
                return this.iDDEVICEField;
            }
            set {
                this.iDDEVICEField = value;
            }
        }
        
        /// <remarks/>
        public string IDNODE {
            get {
                return this.iDNODEField;
            }
            set {
                this.iDNODEField = value;
            }
        }
        
        /// <remarks/>
        public string CMD {
            get {
                return this.cMDField;
            }
            set {
                this.cMDField = value;
            }
        }
        
        /// <remarks/>
        public string CMD_NR {
            get {
                return this.cMD_NRField;
            }
            set {
                this.cMD_NRField = value;
            }
        }
        
        /// <remarks/>
        public int CMD_TYPE {
            get {
                return this.cMD_TYPEField;
            }
            set {
                this.cMD_TYPEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DATECMD {
            get {
                return this.dATECMDField;
            }
            set {
                this.dATECMDField = value;
            }
        }
        
        /// <remarks/>
        public string USERCMD {
            get {
                return this.uSERCMDField;
            }
            set {
                this.uSERCMDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class VAR_LINKED {
        
        private string iDPARField;
        
        private string nAMEField;
        
        private System.Nullable<float> vALUEField;
        
        private int dECIMALField;
        
        private System.Nullable<float> mAXField;
        
        private System.Nullable<float> mINField;
        
        /// <remarks/>
        public string IDPAR {
            get {
                return this.iDPARField;
            }
            set {
                this.iDPARField = value;
            }
        }
        
        /// <remarks/>
        public string NAME {
            get {
                return this.nAMEField;
            }
            set {
                this.nAMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<float> VALUE {
            get {
                return this.vALUEField;
            }
            set {
                this.vALUEField = value;
            }
        }
        
        /// <remarks/>
        public int DECIMAL {
            get {
                return this.dECIMALField;
            }
            set {
                this.dECIMALField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<float> MAX {
            get {
                return this.mAXField;
            }
            set {
                this.mAXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<float> MIN {
            get {
                return this.mINField;
            }
            set {
                this.mINField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Result_Device_Dataset))]
    public partial class Result {
        
        private int rESField;
        
        private string iNFOField;
        
        /// <remarks/>
        public int RES {
            get {
                return this.rESField;
            }
            set {
                this.rESField = value;
            }
        }
        
        /// <remarks/>
        public string INFO {
            get {
                return this.iNFOField;
            }
            set {
                this.iNFOField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Device_Info {
        
        private string iDDEVICEField;
        
        private string dEVICENAMEField;
        
        private string nAMEField;
        
        private string pATHField;
        
        private bool eNABLEDField;
        
        private bool iS_IOField;
        
        /// <remarks/>
        public string IDDEVICE {
            get {
                return this.iDDEVICEField;
            }
            set {
                this.iDDEVICEField = value;
            }
        }
        
        /// <remarks/>
        public string DEVICENAME {
            get {
                return this.dEVICENAMEField;
            }
            set {
                this.dEVICENAMEField = value;
            }
        }
        
        /// <remarks/>
        public string NAME {
            get {
                return this.nAMEField;
            }
            set {
                this.nAMEField = value;
            }
        }
        
        /// <remarks/>
        public string PATH {
            get {
                return this.pATHField;
            }
            set {
                this.pATHField = value;
            }
        }
        
        /// <remarks/>
        public bool ENABLED {
            get {
                return this.eNABLEDField;
            }
            set {
                this.eNABLEDField = value;
            }
        }
        
        /// <remarks/>
        public bool IS_IO {
            get {
                return this.iS_IOField;
            }
            set {
                this.iS_IOField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConfigurationInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Storico))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Device_Dataset_Value))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Device_Dataset))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HACCPDayMeasures))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HACCP))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Storico_Evento))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Storico_ValoreVariabile))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Storico_Monitoraggio))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Device_Unit))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPC_Icon))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Device_Icon))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPC_Value))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Device_Value))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TPC_Unit))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Device_InfoMeasure))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Device_InfoMeasureExt))]
    public partial class WiseObject {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class HACCPDayMeasures : WiseObject {
        
        private Device_InfoMeasureExt mEASUREField;
        
        private string mINField;
        
        private string mAXField;
        
        private string[] hOUR_MESURESField;
        
        /// <remarks/>
        public Device_InfoMeasureExt MEASURE {
            get {
                return this.mEASUREField;
            }
            set {
                this.mEASUREField = value;
            }
        }
        
        /// <remarks/>
        public string MIN {
            get {
                return this.mINField;
            }
            set {
                this.mINField = value;
            }
        }
        
        /// <remarks/>
        public string MAX {
            get {
                return this.mAXField;
            }
            set {
                this.mAXField = value;
            }
        }
        
        /// <remarks/>
        public string[] HOUR_MESURES {
            get {
                return this.hOUR_MESURESField;
            }
            set {
                this.hOUR_MESURESField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Device_InfoMeasureExt))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Device_InfoMeasure : WiseObject {
        
        private string idField;
        
        private string nAMEField;
        
        private string uDMField;
        
        private int dECIMALField;
        
        private bool iSDEFAULTField;
        
        /// <remarks/>
        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string NAME {
            get {
                return this.nAMEField;
            }
            set {
                this.nAMEField = value;
            }
        }
        
        /// <remarks/>
        public string UDM {
            get {
                return this.uDMField;
            }
            set {
                this.uDMField = value;
            }
        }
        
        /// <remarks/>
        public int DECIMAL {
            get {
                return this.dECIMALField;
            }
            set {
                this.dECIMALField = value;
            }
        }
        
        /// <remarks/>
        public bool ISDEFAULT {
            get {
                return this.iSDEFAULTField;
            }
            set {
                this.iSDEFAULTField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Device_InfoMeasureExt : Device_InfoMeasure {
        
        private string tYPEField;
        
        private int pOSField;
        
        /// <remarks/>
        public string TYPE {
            get {
                return this.tYPEField;
            }
            set {
                this.tYPEField = value;
            }
        }
        
        /// <remarks/>
        public int POS {
            get {
                return this.pOSField;
            }
            set {
                this.pOSField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class HACCP : WiseObject {
        
        private Device_Info dEVICEField;
        
        private System.DateTime dATEField;
        
        private HACCPDayMeasures[] mEASURESField;
        
        /// <remarks/>
        public Device_Info DEVICE {
            get {
                return this.dEVICEField;
            }
            set {
                this.dEVICEField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime DATE {
            get {
                return this.dATEField;
            }
            set {
                this.dATEField = value;
            }
        }
        
        /// <remarks/>
        public HACCPDayMeasures[] MEASURES {
            get {
                return this.mEASURESField;
            }
            set {
                this.mEASURESField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Storico_Evento : WiseObject {
        
        private System.Nullable<System.DateTime> dATEField;
        
        private int nrField;
        
        private string sTATEField;
        
        private string iNFOField;
        
        private bool sENDMAILField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DATE {
            get {
                return this.dATEField;
            }
            set {
                this.dATEField = value;
            }
        }
        
        /// <remarks/>
        public int NR {
            get {
                return this.nrField;
            }
            set {
                this.nrField = value;
            }
        }
        
        /// <remarks/>
        public string STATE {
            get {
                return this.sTATEField;
            }
            set {
                this.sTATEField = value;
            }
        }
        
        /// <remarks/>
        public string INFO {
            get {
                return this.iNFOField;
            }
            set {
                this.iNFOField = value;
            }
        }
        
        /// <remarks/>
        public bool SENDMAIL {
            get {
                return this.sENDMAILField;
            }
            set {
                this.sENDMAILField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Storico_ValoreVariabile : WiseObject {
        
        private System.Nullable<System.DateTime> dATEField;
        
        private System.Nullable<decimal> vALUEField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DATE {
            get {
                return this.dATEField;
            }
            set {
                this.dATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> VALUE {
            get {
                return this.vALUEField;
            }
            set {
                this.vALUEField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Storico_Monitoraggio : WiseObject {
        
        private Device_InfoMeasure mEASUREField;
        
        private Storico_ValoreVariabile[] vALUESField;
        
        /// <remarks/>
        public Device_InfoMeasure MEASURE {
            get {
                return this.mEASUREField;
            }
            set {
                this.mEASUREField = value;
            }
        }
        
        /// <remarks/>
        public Storico_ValoreVariabile[] VALUES {
            get {
                return this.vALUESField;
            }
            set {
                this.vALUESField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Storico : WiseObject {
        
        private Device_Info dEVICEField;
        
        private Storico_Monitoraggio[] mONITORINGField;
        
        private Storico_Evento[] eVENTSField;
        
        /// <remarks/>
        public Device_Info DEVICE {
            get {
                return this.dEVICEField;
            }
            set {
                this.dEVICEField = value;
            }
        }
        
        /// <remarks/>
        public Storico_Monitoraggio[] MONITORING {
            get {
                return this.mONITORINGField;
            }
            set {
                this.mONITORINGField = value;
            }
        }
        
        /// <remarks/>
        public Storico_Evento[] EVENTS {
            get {
                return this.eVENTSField;
            }
            set {
                this.eVENTSField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Device_Dataset_Value : WiseObject {
        
        private string iDPARField;
        
        private string vALUETYPEField;
        
        private string nAMEField;
        
        private string uOMField;
        
        private System.Nullable<float> vALUEField;
        
        private int dECIMALField;
        
        private System.Nullable<float> sTEPField;
        
        private bool eXISTLIMITField;
        
        private System.Nullable<float> mAXField;
        
        private System.Nullable<float> mINField;
        
        /// <remarks/>
        public string IDPAR {
            get {
                return this.iDPARField;
            }
            set {
                this.iDPARField = value;
            }
        }
        
        /// <remarks/>
        public string VALUETYPE {
            get {
                return this.vALUETYPEField;
            }
            set {
                this.vALUETYPEField = value;
            }
        }
        
        /// <remarks/>
        public string NAME {
            get {
                return this.nAMEField;
            }
            set {
                this.nAMEField = value;
            }
        }
        
        /// <remarks/>
        public string UOM {
            get {
                return this.uOMField;
            }
            set {
                this.uOMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<float> VALUE {
            get {
                return this.vALUEField;
            }
            set {
                this.vALUEField = value;
            }
        }
        
        /// <remarks/>
        public int DECIMAL {
            get {
                return this.dECIMALField;
            }
            set {
                this.dECIMALField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<float> STEP {
            get {
                return this.sTEPField;
            }
            set {
                this.sTEPField = value;
            }
        }
        
        /// <remarks/>
        public bool EXISTLIMIT {
            get {
                return this.eXISTLIMITField;
            }
            set {
                this.eXISTLIMITField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<float> MAX {
            get {
                return this.mAXField;
            }
            set {
                this.mAXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<float> MIN {
            get {
                return this.mINField;
            }
            set {
                this.mINField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Device_Dataset : WiseObject {
        
        private string iDDEVICEField;
        
        private Device_Dataset_Value[] lIST_PARAMETERSField;
        
        /// <remarks/>
        public string IDDEVICE {
            get {
                return this.iDDEVICEField;
            }
            set {
                this.iDDEVICEField = value;
            }
        }
        
        /// <remarks/>
        public Device_Dataset_Value[] LIST_PARAMETERS {
            get {
                return this.lIST_PARAMETERSField;
            }
            set {
                this.lIST_PARAMETERSField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Device_Unit : WiseObject {
        
        private string iDDEVICEField;
        
        private string iDNODEField;
        
        private string aDDRESSField;
        
        private string dEVICENAMEField;
        
        private string nAMEField;
        
        private string pATHField;
        
        private bool eNABLEDField;
        
        private bool iS_IOField;
        
        private int iCONSTATEField;
        
        private string eRRORMSGField;
        
        private bool hACCP_ENABLEDField;
        
        private Device_Value[] lIST_DISPLAYField;
        
        private Device_Icon[] lIST_ICONSField;
        
        private Device_Value[] lIST_MEASURESField;
        
        private Device_Value[] lIST_PARAMETERSField;
        
        private Device_Value[] lIST_INPUTField;
        
        private Device_Value[] lIST_OUTPUTField;
        
        private Device_Value[] lIST_ALARMSField;
        
        /// <remarks/>
        public string IDDEVICE {
            get {
                return this.iDDEVICEField;
            }
            set {
                this.iDDEVICEField = value;
            }
        }
        
        /// <remarks/>
        public string IDNODE {
            get {
                return this.iDNODEField;
            }
            set {
                this.iDNODEField = value;
            }
        }
        
        /// <remarks/>
        public string ADDRESS {
            get {
                return this.aDDRESSField;
            }
            set {
                this.aDDRESSField = value;
            }
        }
        
        /// <remarks/>
        public string DEVICENAME {
            get {
                return this.dEVICENAMEField;
            }
            set {
                this.dEVICENAMEField = value;
            }
        }
        
        /// <remarks/>
        public string NAME {
            get {
                return this.nAMEField;
            }
            set {
                this.nAMEField = value;
            }
        }
        
        /// <remarks/>
        public string PATH {
            get {
                return this.pATHField;
            }
            set {
                this.pATHField = value;
            }
        }
        
        /// <remarks/>
        public bool ENABLED {
            get {
                return this.eNABLEDField;
            }
            set {
                this.eNABLEDField = value;
            }
        }
        
        /// <remarks/>
        public bool IS_IO {
            get {
                return this.iS_IOField;
            }
            set {
                this.iS_IOField = value;
            }
        }
        
        /// <remarks/>
        public int ICONSTATE {
            get {
                return this.iCONSTATEField;
            }
            set {
                this.iCONSTATEField = value;
            }
        }
        
        /// <remarks/>
        public string ERRORMSG {
            get {
                return this.eRRORMSGField;
            }
            set {
                this.eRRORMSGField = value;
            }
        }
        
        /// <remarks/>
        public bool HACCP_ENABLED {
            get {
                return this.hACCP_ENABLEDField;
            }
            set {
                this.hACCP_ENABLEDField = value;
            }
        }
        
        /// <remarks/>
        public Device_Value[] LIST_DISPLAY {
            get {
                return this.lIST_DISPLAYField;
            }
            set {
                this.lIST_DISPLAYField = value;
            }
        }
        
        /// <remarks/>
        public Device_Icon[] LIST_ICONS {
            get {
                return this.lIST_ICONSField;
            }
            set {
                this.lIST_ICONSField = value;
            }
        }
        
        /// <remarks/>
        public Device_Value[] LIST_MEASURES {
            get {
                return this.lIST_MEASURESField;
            }
            set {
                this.lIST_MEASURESField = value;
            }
        }
        
        /// <remarks/>
        public Device_Value[] LIST_PARAMETERS {
            get {
                return this.lIST_PARAMETERSField;
            }
            set {
                this.lIST_PARAMETERSField = value;
            }
        }
        
        /// <remarks/>
        public Device_Value[] LIST_INPUT {
            get {
                return this.lIST_INPUTField;
            }
            set {
                this.lIST_INPUTField = value;
            }
        }
        
        /// <remarks/>
        public Device_Value[] LIST_OUTPUT {
            get {
                return this.lIST_OUTPUTField;
            }
            set {
                this.lIST_OUTPUTField = value;
            }
        }
        
        /// <remarks/>
        public Device_Value[] LIST_ALARMS {
            get {
                return this.lIST_ALARMSField;
            }
            set {
                this.lIST_ALARMSField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Device_Icon))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class TPC_Icon : WiseObject {
        
        private string nAMEField;
        
        private int nRICONField;
        
        /// <remarks/>
        public string NAME {
            get {
                return this.nAMEField;
            }
            set {
                this.nAMEField = value;
            }
        }
        
        /// <remarks/>
        public int NRICON {
            get {
                return this.nRICONField;
            }
            set {
                this.nRICONField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Device_Icon : TPC_Icon {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Device_Value))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class TPC_Value : WiseObject {
        
        private string uOMField;
        
        private System.Nullable<float> vALUEField;
        
        private string nAMEField;
        
        /// <remarks/>
        public string UOM {
            get {
                return this.uOMField;
            }
            set {
                this.uOMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<float> VALUE {
            get {
                return this.vALUEField;
            }
            set {
                this.vALUEField = value;
            }
        }
        
        /// <remarks/>
        public string NAME {
            get {
                return this.nAMEField;
            }
            set {
                this.nAMEField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Device_Value : TPC_Value {
        
        private int dECIMALField;
        
        private string tIPOField;
        
        /// <remarks/>
        public int DECIMAL {
            get {
                return this.dECIMALField;
            }
            set {
                this.dECIMALField = value;
            }
        }
        
        /// <remarks/>
        public string TIPO {
            get {
                return this.tIPOField;
            }
            set {
                this.tIPOField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class TPC_Unit : WiseObject {
        
        private string iDDEVICEField;
        
        private string nAMEField;
        
        private string pATHField;
        
        private int pOSITIONField;
        
        private int iCONSTATEField;
        
        private bool eNABLEDField;
        
        private TPC_Value[] lISTVALUESField;
        
        private TPC_Icon[] lISTICONSField;
        
        /// <remarks/>
        public string IDDEVICE {
            get {
                return this.iDDEVICEField;
            }
            set {
                this.iDDEVICEField = value;
            }
        }
        
        /// <remarks/>
        public string NAME {
            get {
                return this.nAMEField;
            }
            set {
                this.nAMEField = value;
            }
        }
        
        /// <remarks/>
        public string PATH {
            get {
                return this.pATHField;
            }
            set {
                this.pATHField = value;
            }
        }
        
        /// <remarks/>
        public int POSITION {
            get {
                return this.pOSITIONField;
            }
            set {
                this.pOSITIONField = value;
            }
        }
        
        /// <remarks/>
        public int ICONSTATE {
            get {
                return this.iCONSTATEField;
            }
            set {
                this.iCONSTATEField = value;
            }
        }
        
        /// <remarks/>
        public bool ENABLED {
            get {
                return this.eNABLEDField;
            }
            set {
                this.eNABLEDField = value;
            }
        }
        
        /// <remarks/>
        public TPC_Value[] LISTVALUES {
            get {
                return this.lISTVALUESField;
            }
            set {
                this.lISTVALUESField = value;
            }
        }
        
        /// <remarks/>
        public TPC_Icon[] LISTICONS {
            get {
                return this.lISTICONSField;
            }
            set {
                this.lISTICONSField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class ConfigurationInfo : WiseObject {
        
        private int rEFRESH_TIMEField;
        
        private string lANGUAGEField;
        
        /// <remarks/>
        public int REFRESH_TIME {
            get {
                return this.rEFRESH_TIMEField;
            }
            set {
                this.rEFRESH_TIMEField = value;
            }
        }
        
        /// <remarks/>
        public string LANGUAGE {
            get {
                return this.lANGUAGEField;
            }
            set {
                this.lANGUAGEField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.8922")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://localhost/AlnotiaDataService.asmx/")]
    public partial class Result_Device_Dataset : Result {
        
        private VAR_LINKED[] lINKSField;
        
        /// <remarks/>
        public VAR_LINKED[] LINKS {
            get {
                return this.lINKSField;
            }
            set {
                this.lINKSField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.8922")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HelloWorldCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal HelloWorldCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.8922")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal VersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.8922")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetConfigurationInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal GetConfigurationInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ConfigurationInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ConfigurationInfo)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.8922")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TryLoginCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal TryLoginCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
