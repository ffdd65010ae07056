using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class UserSettings {
    private GUI gUIField;

    private GlobalSettings globalSettingsField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public GUI GUI {
        get {
            return this.gUIField;
        }
        set {
            this.gUIField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public GlobalSettings GlobalSettings {
        get {
            return this.globalSettingsField;
        }
        set {
            this.globalSettingsField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class GUI {
    private bool terrainSetGreenField;

    private bool windFieldsSetGreenField;

    private bool objectsSetGreenField;

    private bool windResourcesSetGreenField;

    private bool energySetGreenField;

    private bool resultsSetGreenField;

    public GUI() {
        this.terrainSetGreenField = false;
        this.windFieldsSetGreenField = false;
        this.objectsSetGreenField = false;
        this.windResourcesSetGreenField = false;
        this.energySetGreenField = false;
        this.resultsSetGreenField = false;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool TerrainSetGreen {
        get {
            return this.terrainSetGreenField;
        }
        set {
            this.terrainSetGreenField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool WindFieldsSetGreen {
        get {
            return this.windFieldsSetGreenField;
        }
        set {
            this.windFieldsSetGreenField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool ObjectsSetGreen {
        get {
            return this.objectsSetGreenField;
        }
        set {
            this.objectsSetGreenField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool WindResourcesSetGreen {
        get {
            return this.windResourcesSetGreenField;
        }
        set {
            this.windResourcesSetGreenField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool EnergySetGreen {
        get {
            return this.energySetGreenField;
        }
        set {
            this.energySetGreenField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool ResultsSetGreen {
        get {
            return this.resultsSetGreenField;
        }
        set {
            this.resultsSetGreenField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class GlobalSettings {
    private bool phiBinaryField;

    public GlobalSettings() {
        this.phiBinaryField = false;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool PhiBinary {
        get {
            return this.phiBinaryField;
        }
        set {
            this.phiBinaryField = value;
        }
    }
}
