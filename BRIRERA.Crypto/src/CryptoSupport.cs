/*
 * Provides Rijndael encryption of strings, memory streams and files, plus SHA-1 fingerprints of
 * attribute objects. Assigning PassPhrase derives both the key and the IV from the passphrase and
 * marks the instance ready. Each public encrypt or decrypt method checks that flag, and errors are
 * published through ExceptionManager rather than thrown to the caller. Strings become bytes as
 * UTF-16, so encryption, decryption and hashing agree only when text passes through these same
 * helpers. Every Create/Valid hash pair routes through GetAttributeHash, and validation recomputes
 * the hash and compares it.
 */
namespace BRIRERA.Crypto
{
        using System;
        using System.Configuration;
        using System.IO;
        using System.Security.Cryptography;
        using System.Text;
        using BRIRERA.ExceptionManagement;

        /// <summary>
        /// Each instance holds a single key and IV; assigning PassPhrase again replaces both for
        /// every later call on that instance.
        /// </summary>
        public class CryptoSupport
        {
                /// <summary>
                /// Trimmed form of the last passphrase assigned; null until PassPhrase is set.
                /// </summary>
                private string _passPhrase;
                /// <summary>
                /// 32-byte SHA-256 digest of the passphrase's UTF-16 bytes, which gives Rijndael a
                /// 256-bit key.
                /// </summary>
                private byte[] mbytKey;
                /// <summary>
                /// 16 ASCII bytes taken from the end of the key's Base64 text, matching Rijndael's
                /// default 128-bit block.
                /// </summary>
                private byte[] mbytIV;
                /// <summary>
                /// Stays false only for instances built with the parameterless constructor until
                /// PassPhrase is assigned; while it is false the public crypto methods publish an
                /// error instead of working.
                /// </summary>
                private bool mbKeyIsSet = false;
                private string mksKeyNotSetException = "Crypto passphrase is not set.";

                /// <summary>
                /// Leaves the key unset, so PassPhrase must be assigned before any encrypt or
                /// decrypt call; until then those calls return their fallback values.
                /// </summary>
                public CryptoSupport()
                {
                        
                }

                /// <summary>
                /// A null argument throws from the setter's Trim call instead of leaving the key
                /// unset.
                /// </summary>
                public CryptoSupport(string CryptoPassPhrase)
                {
                        this.PassPhrase = CryptoPassPhrase;
                }

                /// <summary>
                /// True selects the built-in passphrase; false reads one from configuration and
                /// falls back to the built-in one.
                /// </summary>
                public CryptoSupport(bool HumanityPassPhrase)
                {
                        if (HumanityPassPhrase)
                                _SystemSupplied();
                        else
                                _UserSupplied();
                }

                private void _SystemSupplied()
                {
                        // Every instance that ends up here shares the same key and IV.
                        this.PassPhrase = "YOUR_SYSTEM_PASSPHRASE_HERE";
                }

                private void _UserSupplied()
                {
                        string sInitVector = null;
                        // The InitializationVector setting is used as a passphrase, not as an IV;
                        // the setter derives both key and IV from it.
                        sInitVector = ConfigurationManager.AppSettings["InitializationVector"];

                        if (sInitVector != null)
                        {
                                // An empty setting counts as absent, but a value of only spaces is
                                // passed on, and the setter trims it to an empty passphrase.
                                if (sInitVector == "")
                                {
                                        _SystemSupplied();
                                }
                                else
                                {
                                        this.PassPhrase = sInitVector;
                                }
                        }
                        else
                        {
                                _SystemSupplied();
                        }
                }

                public string PassPhrase
                {
                        get
                        {
                                return _passPhrase;
                        }
                        set
                        {
                                // Trimming means passphrases that differ only in surrounding
                                // whitespace give the same key; a null value throws here before
                                // any field changes.
                                _passPhrase = value.Trim();
                                SHA256Managed hash = new SHA256Managed();
                                mbytKey = hash.ComputeHash(this.BytesFromString(_passPhrase));
                                string base64 = Convert.ToBase64String(mbytKey);
                                // The 32-byte digest encodes to 44 Base64 characters, the last
                                // being '='. Removing the first 28 leaves the final 16 characters,
                                // whose ASCII bytes form the IV. The IV therefore depends only on
                                // the passphrase, so encrypting the same text with the same
                                // passphrase gives the same output each time.
                                mbytIV = Encoding.ASCII.GetBytes(base64.Remove(0, base64.Length - 16));
                                mbKeyIsSet = true;
                                hash = null;
                        }

                }

                /// <summary>
                /// Expects Base64 input. The input comes back unchanged only when the key is unset;
                /// invalid Base64 returns null and a failed decryption returns an empty string,
                /// both from the layers below.
                /// </summary>
                public string DecryptString(string EncryptedString)
                {
                        string sDecrypted = EncryptedString;
                        try
                        {
                                if (mbKeyIsSet)
                                {
                                        sDecrypted = this._DecryptString(EncryptedString, true);
                                }
                                else
                                        throw new System.Exception(mksKeyNotSetException);
                        }
                        catch (System.Exception ex)
                        {
                                ExceptionManager.Publish(ex);
                        }
                        return sDecrypted;
                }

                /// <summary>
                /// With Base64 false, the input is read as the UTF-16 text form produced by
                /// EncryptString(text, false).
                /// </summary>
                public string DecryptString(string EncryptedString, bool Base64)
                {
                        string sDecrypted = EncryptedString;
                        try
                        {
                                if (mbKeyIsSet)
                                {
                                        sDecrypted = this._DecryptString(EncryptedString, Base64);
                                }
                                else
                                        throw new System.Exception(mksKeyNotSetException);
                        }
                        catch (System.Exception ex)
                        {
                                ExceptionManager.Publish(ex);
                        }
                        return sDecrypted;
                }

                /// <summary>
                /// Null comes back when the input cannot be turned into bytes, for example text
                /// that is not valid Base64.
                /// </summary>
                private string _DecryptString(string EncryptedString, bool Base64)
                {
                        string sDecrypted = null;
                        StringBuilder sb = new StringBuilder();
                        try
                        {
                                byte[] encryptedBytes;
                                if (Base64)
                                        encryptedBytes = Convert.FromBase64String(EncryptedString);
                                else
                                        encryptedBytes = this.BytesFromString(EncryptedString);

                                MemoryStream encStream = new MemoryStream(encryptedBytes);
                                // DecryptStream reports its own failures by returning an empty
                                // stream, which yields an empty string here.
                                MemoryStream decStream = DecryptStream(encStream);
                                // GetBuffer returns the stream's whole internal buffer, which can
                                // be longer than the bytes written; the unused tail is zero bytes
                                // that decode to '\0' characters.
                                sb.Append(this.BytesToString(decStream.GetBuffer()));
                                // Removes those padding characters, and with them any '\0' that
                                // was part of the original text.
                                sb.Replace("\0", "");
                                // Leading and trailing whitespace of the original text is dropped
                                // as well, so a round trip returns the trimmed text.
                                sDecrypted = sb.ToString().Trim();
                        }
                        catch (System.Exception ex)
                        {
                                ExceptionManager.Publish(ex);
                        }
                        return sDecrypted;
                }

                /// <summary>
                /// On any failure, including an unset or wrong key, the error is published and an
                /// empty stream is returned, so an empty result can mean failure as well as empty
                /// content.
                /// </summary>
                public MemoryStream DecryptStream(MemoryStream EncryptedStream)
                {
                        try
                        {
                                if (mbKeyIsSet)
                                {
                                        RijndaelManaged rijndael = new RijndaelManaged();
                                        rijndael.Key = mbytKey;
                                        rijndael.IV = mbytIV;
                                        ICryptoTransform decryptor = rijndael.CreateDecryptor();
                                        CryptoStream cryptStream = new CryptoStream(EncryptedStream, decryptor, CryptoStreamMode.Read);
                                        // Block padding never makes ciphertext shorter than its
                                        // plaintext, so a buffer of the ciphertext length holds
                                        // all decrypted bytes.
                                        Byte[] outBytes = new Byte[EncryptedStream.Length];
                                        // Example: "Hello" encrypted as 16 bytes fills outBytes to
                                        // length 16 but returns 10, and only those 10 plaintext
                                        // bytes are copied out.
                                        int bytes_outcount = cryptStream.Read(outBytes, 0, (int)EncryptedStream.Length);
                                        cryptStream.Close();
                                        MemoryStream stream = new MemoryStream();
                                        stream.Write(outBytes, 0, bytes_outcount);
                                        // The returned stream is positioned at its end; read it
                                        // with ToArray or GetBuffer, or rewind it first.
                                        return stream;
                                }
                                else
                                        throw new System.Exception(mksKeyNotSetException);
                        }
                        catch (System.Exception ex)
                        {
                                ExceptionManager.Publish(ex);
                                MemoryStream stream = new MemoryStream();
                                return stream;
                        }
                }

                /// <summary>
                /// Encrypts in place: the same path is passed as source and target, which sends
                /// _EncryptFile through its temporary-file route.
                /// </summary>
                public bool EncryptFile(string TargetFile)
                {
                        bool bSuccess = false;
                        try
                        {
                                if (mbKeyIsSet)
                                {
                                        bSuccess = this._EncryptFile(TargetFile, TargetFile);
                                }
                                else
                                        throw new System.Exception(mksKeyNotSetException);
                        }
                        catch (System.Exception ex)
                        {
                                ExceptionManager.Publish(ex);
                        }
                        return bSuccess;
                }

                /// <summary>
                /// Returns false when the key is unset or when _EncryptFile fails; only the unset
                /// key is published, because _EncryptFile handles its own errors without
                /// publishing.
                /// </summary>
                public bool EncryptFile(string PlainFile, string EncryptedFile)
                {
                        bool bSuccess = false;
                        try
                        {
                                if (mbKeyIsSet)
                                {
                                        bSuccess = this._EncryptFile(PlainFile, EncryptedFile);
                                }
                                else
                                        throw new System.Exception(mksKeyNotSetException);
                        }
                        catch (System.Exception ex)
                        {
                                ExceptionManager.Publish(ex);
                        }
                        return bSuccess;
                }

                /// <summary>
                /// Encrypts all of PlainStream whatever its Position, because ToArray copies every
                /// byte.
                /// </summary>
                public MemoryStream EncryptStream(MemoryStream PlainStream)
                {
                        try
                        {
                                if (mbKeyIsSet)
                                {
                                        MemoryStream stream = new MemoryStream();

                                        RijndaelManaged rijndael = new RijndaelManaged();
                                        rijndael.Key = mbytKey;
                                        rijndael.IV = mbytIV;
                                        ICryptoTransform encryptor = rijndael.CreateEncryptor();
                                        CryptoStream cryptStream = new CryptoStream(stream, encryptor, CryptoStreamMode.Write);
                                        byte[] inBytes = PlainStream.ToArray();
                                        cryptStream.Write(inBytes, 0, (int)PlainStream.Length);
                                        // Writes the last, padded block. Example: 10 plaintext
                                        // bytes give 16 ciphertext bytes, and 16 give 32, because
                                        // a full block of padding is added.
                                        cryptStream.FlushFinalBlock();
                                        // Closing the CryptoStream also closes the MemoryStream
                                        // beneath it; ToArray still works on a closed
                                        // MemoryStream, which is how callers read the result.
                                        cryptStream.Close();
                                        return stream;
                                }
                                else
                                        throw new System.Exception(mksKeyNotSetException);
                        }
                        catch (System.Exception ex)
                        {
                                ExceptionManager.Publish(ex);
                                MemoryStream stream = new MemoryStream();
                                return stream;
                        }
                }

                /// <summary>
                /// Produces Base64 text. When the key is unset, the plaintext comes back unchanged
                /// after the error is published.
                /// </summary>
                public string EncryptString(string PlainText)
                {
                        string sEncrypted = PlainText;
                        try
                        {
                                if (mbKeyIsSet)
                                {
                                        sEncrypted = this._EncryptString(PlainText, true);
                                }
                                else
                                        throw new System.Exception(mksKeyNotSetException);
                        }
                        catch (System.Exception ex)
                        {
                                ExceptionManager.Publish(ex);
                        }
                        return sEncrypted;
                }

                /// <summary>
                /// With Base64 false, the ciphertext bytes are read back as UTF-16 characters;
                /// decrypt that form with DecryptString(text, false).
                /// </summary>
                public string EncryptString(string PlainText, bool Base64)
                {
                        string sEncrypted = PlainText;
                        try
                        {
                                if (mbKeyIsSet)
                                {
                                        sEncrypted = this._EncryptString(PlainText, Base64);
                                }
                                else
                                        throw new System.Exception(mksKeyNotSetException);
                        }
                        catch (System.Exception ex)
                        {
                                ExceptionManager.Publish(ex);
                        }
                        return sEncrypted;
                }

                private string _EncryptString(string PlainText, bool Base64)
                {
                        try
                        {
                                // UTF-16 uses two bytes per character here: "Hello" becomes 10
                                // bytes before encryption.
                                byte[] plainBytes = this.BytesFromString(PlainText);
                                MemoryStream plainStream = new MemoryStream(plainBytes);

                                // A failed EncryptStream returns an empty stream, so the result is
                                // then an empty string rather than an exception.
                                MemoryStream encStream = EncryptStream(plainStream);
                                if (Base64)
                                        return Convert.ToBase64String(encStream.ToArray());
                                else
                                        return this.BytesToString(encStream.ToArray());
                        }
                        catch (System.Exception ex)
                        {
                                ExceptionManager.Publish(ex);
                                // Covers failures such as a null PlainText, which BytesFromString
                                // cannot convert.
                                return string.Empty;
                        }
                }

                private bool _EncryptFile(string PlainFile, string EncryptedFile)
                {
                        try
                        {
                                // Paths are trimmed and lower-cased before comparing, so
                                // "C:\Data\A.txt" and "c:\data\a.txt " count as one file; a
                                // relative and an absolute form of the same path do not.
                                bool bOverWrite = ((EncryptedFile.ToLower().Trim()) == (PlainFile.ToLower().Trim()));
                                FileStream fsPlain = File.OpenRead(PlainFile);

                                string saveFile = string.Empty;
                                if (bOverWrite)
                                        saveFile = Path.GetTempFileName();
                                else
                                        saveFile = EncryptedFile;
                                FileStream fsSave = File.Create(saveFile);

                                RijndaelManaged rijndael = new RijndaelManaged();
                                rijndael.Key = mbytKey;
                                rijndael.IV = mbytIV;
                                ICryptoTransform encryptor = rijndael.CreateEncryptor();
                                CryptoStream cryptStream = new CryptoStream(fsSave, encryptor, CryptoStreamMode.Write);
                                // The whole file is read into one in-memory buffer before
                                // encryption.
                                byte[] inBytes = new byte[fsPlain.Length];
                                fsPlain.Read(inBytes, 0, (int)fsPlain.Length);
                                cryptStream.Write(inBytes, 0, (int)fsPlain.Length);
                                cryptStream.FlushFinalBlock();
                                cryptStream.Close();
                                fsPlain.Close();
                                fsSave.Close();

                                // In the overwrite case, the result depends on whether the
                                // temporary file could be copied back over the original.
                                if (bOverWrite)
                                        return this.ReplaceFile(saveFile, PlainFile);
                                else
                                        return true;
                        }
                        catch (System.Exception)
                        {
                                return false;
                        }
                }

                /// <summary>
                /// Copies the encrypted temporary file over the target only if write access is
                /// obtained; the temporary file is deleted either way, so a false result leaves the
                /// target in its plain form.
                /// </summary>
                private bool ReplaceFile(string TempFile, string TargetFile)
                {
                        bool bWritesBack = false;

                        if (CheckWriteAccess(TargetFile))
                        {
                                File.Copy(TempFile, TargetFile, true);
                                bWritesBack = true;
                        }
                        File.Delete(TempFile);
                        return bWritesBack;
                }

                /// <summary>
                /// Probes for exclusive write access by opening with FileShare.None, retrying while
                /// another handle blocks it.
                /// </summary>
                private bool CheckWriteAccess(string FileName)
                {
                        int countAttempt = 0;

                        int maxAttempts = 10;
                        // Ten attempts 200 ms apart give up after roughly two seconds of waiting.
                        int timeWait = 200;

                        for (countAttempt = 0; countAttempt < maxAttempts; countAttempt++)
                        {
                                try
                                {
                                        // FileMode.Append does not truncate, so the probe leaves
                                        // the content unchanged; it creates the file if it is
                                        // missing.
                                        FileStream fs = new FileStream(FileName, FileMode.Append, FileAccess.Write, FileShare.None);
                                        fs.Close();
                                        return true;
                                }
                                catch (System.Exception)
                                {
                                        System.Threading.Thread.Sleep(timeWait);
                                        continue;
                                }
                        }
                        return false;
                }

                /// <summary>
                /// Fingerprints the attributes' hash input string; passing the stored value to
                /// ValidHashModuleInstance later tells whether that input has changed. The
                /// Create/Valid pairs below follow the same pattern for their own attribute types.
                /// </summary>
                public string CreateHashModuleInstance(ModuleInstanceAttributes _ModuleInstanceAttributes)
                {
                        return this._CreateHashModuleInstance(_ModuleInstanceAttributes);
                }
		
                private string _CreateHashModuleInstance(ModuleInstanceAttributes _ModuleInstanceAttributes)
                {
                        // GetHashInputString is read outside any try, so a null argument throws to
                        // the caller; the same holds for every Create method below.
                        return this.GetAttributeHash(_ModuleInstanceAttributes.GetHashInputString);
                }

                public bool ValidHashModuleInstance(ModuleInstanceAttributes _ModuleInstanceAttributes, string AttributeHash)
                {
                        return this._ValidHashModuleInstance(_ModuleInstanceAttributes, AttributeHash);
                }

                /// <summary>
                /// Any exception, including a null argument, counts as a failed match; the Valid
                /// methods below behave the same way.
                /// </summary>
                private bool _ValidHashModuleInstance(ModuleInstanceAttributes _ModuleInstanceAttributes, string AttributeHash)
                {
                        try
                        {
                                return this.ValidAttributeHash(_ModuleInstanceAttributes.GetHashInputString, AttributeHash);
                        }
                        catch
                        {
                                return false;
                        }
                }
				
		public string CreateHashTabDefinition(TabDefinitionAttributes _TabDefinitionAttributes)
		{
			return this._CreateHashTabDefinition(_TabDefinitionAttributes);
		}
		
		private string _CreateHashTabDefinition(TabDefinitionAttributes _TabDefinitionAttributes)
		{
			return this.GetAttributeHash(_TabDefinitionAttributes.GetHashInputString);
		}

		public bool ValidHashTabDefinition(TabDefinitionAttributes _TabDefinitionAttributes, string AttributeHash)
		{
			return this._ValidHashTabDefinition(_TabDefinitionAttributes, AttributeHash);
		}

		private bool _ValidHashTabDefinition(TabDefinitionAttributes _TabDefinitionAttributes, string AttributeHash)
		{
			try
			{
				return this.ValidAttributeHash(_TabDefinitionAttributes.GetHashInputString, AttributeHash);
			}
			catch
			{
				return false;
			}
		}
		
		public string CreateHashIPDRServiceContract(IPDRServiceContractAttributes _IPDRServiceContractAttributes)
		{
			return this._CreateHashIPDRServiceContract(_IPDRServiceContractAttributes);
		}
		
		private string _CreateHashIPDRServiceContract(IPDRServiceContractAttributes _IPDRServiceContractAttributes)
		{
			return this.GetAttributeHash(_IPDRServiceContractAttributes.GetHashInputString);
		}

		public bool ValidHashIPDRServiceContract(IPDRServiceContractAttributes _IPDRServiceContractAttributes, string AttributeHash)
		{
			return this._ValidHashIPDRServiceContract(_IPDRServiceContractAttributes, AttributeHash);
		}

		private bool _ValidHashIPDRServiceContract(IPDRServiceContractAttributes _IPDRServiceContractAttributes, string AttributeHash)
		{
			try
			{
				return this.ValidAttributeHash(_IPDRServiceContractAttributes.GetHashInputString, AttributeHash);
			}
			catch
			{
				return false;
			}
		}

		public string CreateHashAppContainer(AppContainerAttributes _AppContainerAttributes)
		{
			return this._CreateHashAppContainer(_AppContainerAttributes);
		}
		
		private string _CreateHashAppContainer(AppContainerAttributes _AppContainerAttributes)
		{
			return this.GetAttributeHash(_AppContainerAttributes.GetHashInputString);
		}

		public bool ValidHashAppContainer(AppContainerAttributes _AppContainerAttributes, string AttributeHash)
		{
			return this._ValidHashAppContainer(_AppContainerAttributes, AttributeHash);
		}

		private bool _ValidHashAppContainer(AppContainerAttributes _AppContainerAttributes, string AttributeHash)
		{
			try
			{
				return this.ValidAttributeHash(_AppContainerAttributes.GetHashInputString, AttributeHash);
			}
			catch
			{
				return false;
			}
		}
		
		public string CreateHashTabAccessRole(TabAccessRoleAttributes _TabAccessRoleAttributes)
		{
			return this._CreateHashTabAccessRole(_TabAccessRoleAttributes);
		}
		
		private string _CreateHashTabAccessRole(TabAccessRoleAttributes _TabAccessRoleAttributes)
		{
			return this.GetAttributeHash(_TabAccessRoleAttributes.GetHashInputString);
		}

		public bool ValidHashTabAccessRole(TabAccessRoleAttributes _TabAccessRoleAttributes, string AttributeHash)
		{
			return this._ValidHashTabAccessRole(_TabAccessRoleAttributes, AttributeHash);
		}

		private bool _ValidHashTabAccessRole(TabAccessRoleAttributes _TabAccessRoleAttributes, string AttributeHash)
		{
			try
			{
				return this.ValidAttributeHash(_TabAccessRoleAttributes.GetHashInputString, AttributeHash);
			}
			catch
			{
				return false;
			}
		}
		
		public string CreateHashUserRole(UserRoleAttributes _UserRoleAttributes)
		{
			return this._CreateHashUserRole(_UserRoleAttributes);
		}
		
		private string _CreateHashUserRole(UserRoleAttributes _UserRoleAttributes)
		{
			return this.GetAttributeHash(_UserRoleAttributes.GetHashInputString);
		}

		public bool ValidHashUserRole(UserRoleAttributes _UserRoleAttributes, string AttributeHash)
		{
			return this._ValidHashUserRole(_UserRoleAttributes, AttributeHash);
		}

		private bool _ValidHashUserRole(UserRoleAttributes _UserRoleAttributes, string AttributeHash)
		{
			try
			{
				return this.ValidAttributeHash(_UserRoleAttributes.GetHashInputString, AttributeHash);
			}
			catch
			{
				return false;
			}
		}
		
		public string CreateHashSecurityRole(SecurityRoleAttributes _SecurityRoleAttributes)
		{
			return this._CreateHashSecurityRole(_SecurityRoleAttributes);
		}
		
		private string _CreateHashSecurityRole(SecurityRoleAttributes _SecurityRoleAttributes)
		{
			return this.GetAttributeHash(_SecurityRoleAttributes.GetHashInputString);
		}

		public bool ValidHashSecurityRole(SecurityRoleAttributes _SecurityRoleAttributes, string AttributeHash)
		{
			return this._ValidHashSecurityRole(_SecurityRoleAttributes, AttributeHash);
		}

		private bool _ValidHashSecurityRole(SecurityRoleAttributes _SecurityRoleAttributes, string AttributeHash)
		{
			try
			{
				return this.ValidAttributeHash(_SecurityRoleAttributes.GetHashInputString, AttributeHash);
			}
			catch
			{
				return false;
			}
		}
		
		public string CreateHashIPDRService(IPDRServiceAttributes _IPDRServiceAttributes)
		{
			return this._CreateHashIPDRService(_IPDRServiceAttributes);
		}
		
		private string _CreateHashIPDRService(IPDRServiceAttributes _IPDRServiceAttributes)
		{
			return this.GetAttributeHash(_IPDRServiceAttributes.GetHashInputString);
		}

		public bool ValidHashIPDRService(IPDRServiceAttributes _IPDRServiceAttributes, string AttributeHash)
		{
			return this._ValidHashIPDRService(_IPDRServiceAttributes, AttributeHash);
		}

		private bool _ValidHashIPDRService(IPDRServiceAttributes _IPDRServiceAttributes, string AttributeHash)
		{
			try
			{
				return this.ValidAttributeHash(_IPDRServiceAttributes.GetHashInputString, AttributeHash);
			}
			catch
			{
				return false;
			}
		}
		
		public string CreateHashModuleTemplate(ModuleTemplateAttributes _ModuleTemplateAttributes)
		{
			return this._CreateHashModuleTemplate(_ModuleTemplateAttributes);
		}
		
		private string _CreateHashModuleTemplate(ModuleTemplateAttributes _ModuleTemplateAttributes)
		{
			return this.GetAttributeHash(_ModuleTemplateAttributes.GetHashInputString);
		}

		public bool ValidHashModuleTemplate(ModuleTemplateAttributes _ModuleTemplateAttributes, string AttributeHash)
		{
			return this._ValidHashModuleTemplate(_ModuleTemplateAttributes, AttributeHash);
		}

		private bool _ValidHashModuleTemplate(ModuleTemplateAttributes _ModuleTemplateAttributes, string AttributeHash)
		{
			try
			{
				return this.ValidAttributeHash(_ModuleTemplateAttributes.GetHashInputString, AttributeHash);
			}
			catch
			{
				return false;
			}
		}
		
		public string CreateHashPortalConstraint(PortalConstraintAttributes _PortalConstraintAttributes)
		{
			return this._CreateHashPortalConstraint(_PortalConstraintAttributes);
		}
		
		private string _CreateHashPortalConstraint(PortalConstraintAttributes _PortalConstraintAttributes)
		{
			return this.GetAttributeHash(_PortalConstraintAttributes.GetHashInputString);
		}

		public bool ValidHashPortalConstraint(PortalConstraintAttributes _PortalConstraintAttributes, string AttributeHash)
		{
			return this._ValidHashPortalConstraint(_PortalConstraintAttributes, AttributeHash);
		}

		private bool _ValidHashPortalConstraint(PortalConstraintAttributes _PortalConstraintAttributes, string AttributeHash)
		{
			try
			{
				return this.ValidAttributeHash(_PortalConstraintAttributes.GetHashInputString, AttributeHash);
			}
			catch
			{
				return false;
			}
		}

		public string CreateHashConstraint(ConstraintAttributes _ConstraintAttributes)
		{
			return this._CreateHashConstraint(_ConstraintAttributes);
		}
		
		private string _CreateHashConstraint(ConstraintAttributes _ConstraintAttributes)
		{
			return this.GetAttributeHash(_ConstraintAttributes.GetHashInputString);
		}

		public bool ValidHashConstraint(ConstraintAttributes _ConstraintAttributes, string AttributeHash)
		{
			return this._ValidHashConstraint(_ConstraintAttributes, AttributeHash);
		}

		private bool _ValidHashConstraint(ConstraintAttributes _ConstraintAttributes, string AttributeHash)
		{
			try
			{
				return this.ValidAttributeHash(_ConstraintAttributes.GetHashInputString, AttributeHash);
			}
			catch
			{
				return false;
			}
		}
		
		public string CreateHashINetOrgPerson(INetOrgPersonAttributes _INetOrgPersonAttributes)
		{
			return this._CreateHashINetOrgPerson(_INetOrgPersonAttributes);
		}
		
		private string _CreateHashINetOrgPerson(INetOrgPersonAttributes _INetOrgPersonAttributes)
		{
			return this.GetAttributeHash(_INetOrgPersonAttributes.GetHashInputString);
		}

		public bool ValidHashINetOrgPerson(INetOrgPersonAttributes _INetOrgPersonAttributes, string AttributeHash)
		{
			return this._ValidHashINetOrgPerson(_INetOrgPersonAttributes, AttributeHash);
		}

		private bool _ValidHashINetOrgPerson(INetOrgPersonAttributes _INetOrgPersonAttributes, string AttributeHash)
		{
			try
			{
				return this.ValidAttributeHash(_INetOrgPersonAttributes.GetHashInputString, AttributeHash);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Hashes the UTF-16 bytes of InputValue with SHA-1 and returns the 20-byte digest as 40
		/// uppercase hex characters.
		/// </summary>
		public string GetAttributeHash(string InputValue)
		{
			return this._GetAttributeHash(InputValue);
		}

		private string _GetAttributeHash(string InputValue)
		{
			try
			{
				byte[] byteArray = this.BytesFromString(InputValue);
				SHA1Managed _SHA1Managed = new SHA1Managed();
				byte[] arrOutput = _SHA1Managed.ComputeHash(byteArray);
				return this.BytesToHexString(arrOutput);
			}
			catch
			{
				// A null InputValue makes BytesFromString throw, so the result is an empty string
				// instead of a digest.
				return string.Empty;
			}
		}

		public bool ValidAttributeHash(string textToCheck, string AttributeHashValue)
		{
			return this._ValidAttributeHash(textToCheck, AttributeHashValue);
		}

		private bool _ValidAttributeHash(string textToCheck, string AttributeHashValue)
		{
			// The comparison is ordinal and case-sensitive: a stored hash must be in the uppercase
			// form produced here, so a lowercase copy of the same digest does not match.
			return this.GetAttributeHash(textToCheck) == AttributeHashValue;
		}
		
		private byte[] BytesFromString(string StringValue)
		{
			// UnicodeEncoding.GetBytes writes UTF-16 little-endian with no byte-order mark.
			return new UnicodeEncoding().GetBytes(StringValue);
		}
		
		private string BytesToString(byte[] byteArray)
		{
			// Inverse of BytesFromString, used for decrypted bytes and for the non-Base64
			// ciphertext form.
			return new UnicodeEncoding().GetString(byteArray);
		}
		
		private string BytesToHexString(byte[] byteArray)
		{
			// A capacity of 40 fits a SHA-1 digest: 20 bytes at two hex digits each.
			StringBuilder sb = new StringBuilder(40);
			foreach(byte b in byteArray)
				sb.AppendFormat(b.ToString("x2").ToUpper());
			return sb.ToString();
		}
	}
}
