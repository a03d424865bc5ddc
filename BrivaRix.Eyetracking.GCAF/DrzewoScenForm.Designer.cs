namespace BrivaRix.Eyetracking.GCAF
{
   partial class DrzewoScenForm
   {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrzewoScenForm));
         this.treeView1 = new System.Windows.Forms.TreeView();
         this.panel1 = new System.Windows.Forms.Panel();
         this.btnEdycja = new System.Windows.Forms.Button();
         this.label1 = new System.Windows.Forms.Label();
         this.btnZapiszAOI = new System.Windows.Forms.Button();
         this.btnOK = new System.Windows.Forms.Button();
         this.panel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // treeView1
         // 
         resources.ApplyResources(this.treeView1, "treeView1");
         this.treeView1.Name = "treeView1";
         this.treeView1.ShowNodeToolTips = true;
         // 
         // panel1
         // 
         resources.ApplyResources(this.panel1, "panel1");
         this.panel1.Controls.Add(this.btnEdycja);
         this.panel1.Controls.Add(this.label1);
         this.panel1.Controls.Add(this.btnZapiszAOI);
         this.panel1.Controls.Add(this.btnOK);
         this.panel1.Name = "panel1";
         // 
         // btnEdycja
         // 
         resources.ApplyResources(this.btnEdycja, "btnEdycja");
         this.btnEdycja.Name = "btnEdycja";
         this.btnEdycja.UseVisualStyleBackColor = true;
         this.btnEdycja.Click += new System.EventHandler(this.btnEdycja_Click);
         // 
         // label1
         // 
         resources.ApplyResources(this.label1, "label1");
         this.label1.ForeColor = System.Drawing.Color.Green;
         this.label1.Name = "label1";
         // 
         // btnZapiszAOI
         // 
         resources.ApplyResources(this.btnZapiszAOI, "btnZapiszAOI");
         this.btnZapiszAOI.BackColor = System.Drawing.SystemColors.Control;
         this.btnZapiszAOI.Name = "btnZapiszAOI";
         this.btnZapiszAOI.UseVisualStyleBackColor = false;
         this.btnZapiszAOI.Click += new System.EventHandler(this.btnZapiszAOI_Click);
         // 
         // btnOK
         // 
         resources.ApplyResources(this.btnOK, "btnOK");
         this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.btnOK.Name = "btnOK";
         this.btnOK.UseVisualStyleBackColor = true;
         // 
         // DrzewoScenForm
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.treeView1);
         this.Controls.Add(this.panel1);
         this.Name = "DrzewoScenForm";
         this.panel1.ResumeLayout(false);
         this.panel1.PerformLayout();
         this.ResumeLayout(false);
      }

      private System.Windows.Forms.TreeView treeView1;
      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.Button btnZapiszAOI;
      private System.Windows.Forms.Button btnOK;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Button btnEdycja;
   }
}
