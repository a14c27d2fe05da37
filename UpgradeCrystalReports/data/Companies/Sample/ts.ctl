# Stand-in control file: one ABBREVIATION=folder line per file location (relative to this folder).
RPT=Report Files
