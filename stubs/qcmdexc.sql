-- Stand-in for the IBM i host, not the real one: a PostgreSQL script that gives the two CL
-- commands the program sends through QSYS.QCMDEXC the same effect on tables. A file LIB/FILE
-- stands as the table lib.file with a single member. Load it as the database's superuser.

CREATE ROLE "USER_ID" LOGIN SUPERUSER PASSWORD 'PASSWORD';

CREATE SCHEMA qsys;

CREATE PROCEDURE qsys.qcmdexc(cmd text, len numeric)
LANGUAGE plpgsql AS $$
DECLARE
    command text := left(cmd, len::int);
    name text := upper((regexp_match(command, '^\s*(\w+)'))[1]);
    file text;
BEGIN
    IF command !~ '^\s*\w+(\s+\w+\([^()]*\))*\s*$' THEN
        RAISE EXCEPTION 'CL command not valid: %', command;
    END IF;
    IF name = 'CLRPFM' THEN
        file := (regexp_match(command, '\mFILE\(([^()]*)\)', 'i'))[1];
        EXECUTE format('TRUNCATE %I.%I', lower(split_part(file, '/', 1)), lower(split_part(file, '/', 2)));
    ELSIF name = 'CPYFRMIMPF' THEN
        file := (regexp_match(command, '\mTOFILE\(([^()]*)\)', 'i'))[1];
        EXECUTE format('COPY %I.%I FROM %L WITH (DELIMITER %L)',
            lower(split_part(file, '/', 1)), lower(split_part(file, '/', 2)),
            btrim((regexp_match(command, '\mFROMSTMF\(([^()]*)\)', 'i'))[1], ''''),
            btrim((regexp_match(command, '\mFLDDLM\(([^()]*)\)', 'i'))[1], ''''));
    ELSE
        RAISE EXCEPTION 'CL command % not found', name;
    END IF;
END
$$;
